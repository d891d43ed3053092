/*
 * Shows a unit-level requirement as a level number and the unit's "hidden" icon. Initialize names
 * the object after the unit when one is set, loads the icon, and shows the level through
 * UpdateItem, which later calls reuse to change only the level.
 */
#region usings

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemRequirementViewMergeGames : UIBase, IUIItem
	{
		[SerializeField] private TextMeshProUGUI levelText = null;
		[SerializeField] private Image unitIcon = null;

		private RequirementUnitLevel requirement;
		private IPayer payer;

		public int ID { get; set; }

		public UIItemType ItemType => UIItemType.ItemRequirement;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(object[] parameters)
		{
			requirement = parameters.Get<RequirementUnitLevel>();
			if (requirement.ReferenceUnit != null)
			{
				name = ItemType + "[" + requirement.ReferenceUnit.Id + "]";
			}

			payer = StaticType.ProfileCommon.Instance<IProfileCommon>();

			if (unitIcon != null && requirement.ReferenceUnit != null)
			{
				Sprite newSprite = ResourcesLoader.Load<Sprite>(requirement.GetIcon("hidden", ""));
				if (newSprite != null)
				{
					unitIcon.sprite = newSprite;
				}
			}

			UpdateItem(requirement);
		}

		/// <summary>
		/// Replaces the stored requirement and redraws only the level text; the icon is not
		/// reloaded.
		/// </summary>
		public void UpdateItem(RequirementUnitLevel newRequirement)
		{
			requirement = newRequirement;
			if (levelText != null)
			{
				levelText.text = requirement.UnitLevel.ToString();
			}
		}

		/// <summary>
		/// Overrides the level text with any string until the next UpdateItem.
		/// </summary>
		public void SetValue(string value)
		{
			levelText.text = value;
		}

		public void Move(int index)
		{
		}
	}
}
