/*
 * Shows one silo tier: Initialize takes the tier index from its parameters, tints reached tiers,
 * loads that tier's icon and scales the item by tier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace CyreLor.UI.FARM {

	public class ItemSilo: UIBase, IUIItemRect {


		[SerializeField]
		private Image icon;
		[SerializeField]
		private Image checker;

		public UIItemType ItemType => UIItemType.ItemSilo;
		public Int32 ID { get; set; }

		private RectTransform rect;
		public RectTransform Rect => this.rect != null ? this.rect : (this.rect = this.GetComponent<RectTransform>());

		public void DestroySelf() => Destroy(this.gameObject);
		public void Initialize(params object[] parameters)
		{
			var silos = ExtensionsBase.GetDatas<DataSilos>(ReferenceType.Silos);
			var index = parameters.Int();

			var silo = parameters.Get<DataSilo>();
			// Tiers at or below the current grade turn white; the rest keep their editor colors.
			if (silos.CurrentGrade >= index)
			{
				this.icon.color = Color.white;
				this.checker.color = Color.white.SetAlpha(1);
			}

			// Icon suffixes start at 1, so index 0 loads "_1".
			this.icon.overrideSprite = this.ResourcesLoader.Load<Sprite>(silos.Reference.SiloIconsPath + '_' + (index + 1));

			// Scale grows 0.04 per tier: index 5 gives 0.8.
			this.transform.localScale = new(0.6f + index / 25.0f, 0.6f + index / 25.0f, 1);
		}
		public void Move(Int32 index)
		{
			
		}
	}
}
