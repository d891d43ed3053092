/*
 * Shows one price as two text labels plus a currency icon, and switches both labels to a disabled
 * font when the linked button is not interactable. Initialize reads a text-swap flag, a list of
 * hide options and an optional button from its parameters, sets the fonts, and then passes the
 * price to UpdateItem. UpdateItem fills both labels, their colors, the backing panels and the
 * icons. The option list must be non-null before UpdateItem runs, because every update queries it.
 * SetText decides for each label whether the label and its backing are shown.
 */
#region usings

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemPriceView : UIBase, IUIItem
	{
		/// <summary>
		/// ItemType returns this serialized value, so each prefab reports the type set in the
		/// Inspector.
		/// </summary>
		[SerializeField] private UIItemType itemType = UIItemType.ItemPriceView;
		/// <summary>
		/// Resources path loaded for the currency icon when the price's Icon is null.
		/// </summary>
		[SerializeField] private string iconByDefault = "";

		[SerializeField] private TextMeshProUGUI textRight = null;
		[SerializeField] private TextMeshProUGUI textLeft = null;
		/// <summary>
		/// When true, the right-hand text goes into textLeft and the left-hand text into textRight;
		/// Initialize overwrites the Inspector value.
		/// </summary>
		[SerializeField] private bool reverseTextPositions = false;
		[SerializeField] private Image valutaIcon = null;
		[SerializeField] private GameObject textRightBack = null;
		[SerializeField] private GameObject textLeftBack = null;
		[SerializeField] private Image imageIconBG = null;

		[SerializeField] private TMP_FontAsset disabledFontAsset = null;
		[SerializeField] private TMP_FontAsset mainLeftFontAsset = null;
		[SerializeField] private TMP_FontAsset mainRightFontAsset = null;

		public enum PriceViewOption
		{
			None = 0,
			HideRight = 1,
			HideLeft = 2
		}

		/// <summary>
		/// Optional button whose interactable state picks the font in UpdateFonts; null means the
		/// main fonts.
		/// </summary>
		private Button relatedButton = null;
		private IPrice price;
		/// <summary>
		/// Hide flags checked in UpdateItem; Initialize replaces a null list with an empty one so
		/// Contains can be called.
		/// </summary>
		private List<PriceViewOption> option;

		private string iconPath = "";

		public void UpdateFonts()
		{
			if (relatedButton != null)
			{
				EnableFont(relatedButton.interactable);
			}
			else
			{
				EnableFont();
			}
		}

		public void EnableFont(bool enable = true)
		{
			// Fonts change only when all three font assets are assigned; if any is missing, the
			// labels keep their current fonts.
			if (disabledFontAsset != null && mainLeftFontAsset != null && mainRightFontAsset != null)
			{
				if (enable)
				{
					if (textLeft != null)
					{
						textLeft.font = mainLeftFontAsset;
					}

					if (textRight != null)
					{
						textRight.font = mainRightFontAsset;
					}
				}
				else
				{
					if (textRight != null)
					{
						textRight.font = disabledFontAsset;
					}

					if (textLeft != null)
					{
						textLeft.font = disabledFontAsset;
					}
				}
			}
		}

		public int ID { get; set; }

		public UIItemType ItemType => itemType;

		public void DestroySelf()
		{
			if (gameObject != null)
			{
				Destroy(gameObject);
			}
		}

		public void Initialize(object[] parameters)
		{
			reverseTextPositions = parameters.Get<bool>();
			option = parameters.Get<List<PriceViewOption>>();
			relatedButton = parameters.Get<Button>();
			UpdateFonts();
			if (option == null)
			{
				option = new List<PriceViewOption>();
			}

			UpdateItem(parameters.Get<IPrice>());
		}

		public void UpdateItem(IPrice newPrice)
		{
			if (newPrice != null)
			{
				price = newPrice;

				// The GameObject is renamed to the item type followed by the price id in brackets,
				// and the null-price error message later reports this name.
				name = ItemType + "[" + price.Id + "]";

				iconPath = price.Icon;

				// The right-hand text is the bare amount when TextRight is empty; otherwise the
				// translated TextRight is a format string with the amount as {0}. With
				// reverseTextPositions set, this text lands in textLeft.
				SetText(reverseTextPositions ? textLeft : textRight,
					textRightBack,
					price.TextRight.IsNullOrEmpty()
						? price.GetAmountString(Payer)
						: string.Format(price.TextRight.Translate(), price.GetAmountString(Payer)));
				string textLeftValue = price.TextLeft.Translate();
				SetText(reverseTextPositions ? textRight : textLeft, textLeftBack, textLeftValue);

				if (textLeft != null)
				{
					textLeft.color = price.Color;
				}

				if (textRight != null)
				{
					textRight.color = price.Color;
				}

				// This runs after SetText, so a HideRight or HideLeft option overrides the backing
				// visibility SetText chose; the options name backing objects, not labels after
				// reversal.
				if (textRightBack != null)
				{
					textRightBack.gameObject.SetActive(!option.Contains(PriceViewOption.HideRight));
				}

				if (textLeftBack != null)
				{
					textLeftBack.gameObject.SetActive(!option.Contains(PriceViewOption.HideLeft));
				}

				if (valutaIcon != null)
				{
					// Only a null Icon falls back to iconByDefault; a sprite that fails to load
					// leaves the current one in place.
					Sprite newSprite = iconPath == null
						? ResourcesLoader.Load<Sprite>(iconByDefault)
						: ResourcesLoader.Load<Sprite>(iconPath);

					if (newSprite != null)
					{
						valutaIcon.sprite = newSprite;
					}

					if (imageIconBG != null)
					{
						// The background comes from the price's "back" icon; a null load keeps the
						// existing sprite. It is only refreshed when valutaIcon is assigned.
						imageIconBG.sprite = ResourcesLoader.Load<Sprite>(price.GetIcon("back", "")) ?? imageIconBG.sprite;
					}
				}
			}
			else
			{
				Debug.LogError("Error of update ItemPriceView by null IPrice for item " + name);
			}
		}

		private void SetText(TextMeshProUGUI text, GameObject textBack, string value)
		{
			if (text != null)
			{
				if (textBack != null)
				{
					// The backing hides for empty text and for exactly "0": an amount string "0"
					// hides the panel but leaves the label visible.
					textBack.SetActive(!value.IsNullOrEmpty() && value != "0");
				}

				text.gameObject.SetActive(!value.IsNullOrEmpty());
				text.text = value;
			}
		}

		/// <summary>
		/// Writes the same string to both labels, bypassing SetText's visibility rules.
		/// </summary>
		public void SetValue(string value)
		{
			textLeft.text = value;
			textRight.text = value;
		}

		public void Move(int index)
		{
		}
	}
}
