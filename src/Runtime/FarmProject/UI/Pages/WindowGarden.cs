/*
 * Builds the garden page. On init it scales the window to the screen, then creates one slot
 * element per farm slot item, sorted by the reference Order and placed at each slot's reference
 * position. Mode messages are forwarded to every created slot, which keeps their display in step
 * with the garden mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowGarden : Window
	{
		[SerializeField]
		private RectTransform slotsParent;

		[SerializeField]
		private Vector2 elementsSpacing = Vector2.zero;

		[SerializeField]
		private Image plantBgr;

		private List<IItemSlot> slots = new List<IItemSlot>();

		protected override void Init()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();
			if (UI.ReferencedResolution.x / UI.ReferencedResolution.y / (Screen.width / Screen.height) > Mathf.Epsilon)
			{
				float num = 1f;
				// num2 converts reference units to screen pixels. The scale is the screen height
				// divided by the reference height plus the extra background height num3, both
				// converted to pixels.
				float num2 = UI.ReferencedResolution.x / (float)Screen.width;
				int num3 = (int)(ExtensionsBase.GetDatas<CyreLor.FARM.DataFarm>(ReferenceType.Farm).Reference.BackgroundSize.y - UI.ReferencedResolution.y);
				num = (float)Screen.height / (UI.ReferencedResolution.y / num2 + (float)(num3 / num2));
				// The clamp means the page can only grow and never shrinks below its authored
				// size.
				num = Mathf.Max(num, 1f);
				base.transform.localScale = new Vector3(num, num, 1f);
			}
			CyreLor.FARM.DataSlotsFarm datas = ExtensionsBase.GetDatas<CyreLor.FARM.DataSlotsFarm>(ReferenceType.Slots);
			List<Data> list = new List<Data>();
			list.AddRange(datas.Items);
			list = (from x in list
				orderby ((CyreLor.FARM.DataSlotFarm)x).Reference.Order
				select x).ToList();
			for (int i = 0; i < list.Count; i++)
			{
				IItemSlot itemSlot = (IItemSlot)ExtensionMethods.Create(UIItemType.ItemSlot, slotsParent, list[i]);
				// Names follow the sorted index, so Slot_0 is the slot with the lowest Order.
				itemSlot.Rect.gameObject.name = "Slot_" + i;
				itemSlot.Rect.anchoredPosition = ((ReferenceSlotFarm)list[i].Reference).Position;
				slots.Add(itemSlot);
			}
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			switch (message)
			{
			case Message.GardenModeChanged:
				for (int l = 0; l < slots.Count; l++)
				{
					slots[l].ChangeMode(parameters.Get<GardenMode>(0));
				}
				plantBgr.gameObject.SetActive(parameters.Get<GardenMode>(0) == GardenMode.AddPlants);
				break;
			case Message.GardenPCMModeChanged:
			{
				for (int k = 0; k < slots.Count; k++)
				{
					slots[k].ChangePCMMode(parameters.Get<PlantCountMode>(0));
				}
				break;
			}
			}
		}
	}
}
