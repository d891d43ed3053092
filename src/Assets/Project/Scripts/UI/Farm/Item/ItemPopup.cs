/*
 * Shows a small popup item with a background, an icon and one line of text, all chosen by the
 * PopupType read from the first parameter of Initialize. Each branch loads its sprites through
 * ResourcesLoader and builds a localization key, mostly "popup_" plus the lowercased type name.
 * The branch then translates the key and, for some types, formats a value into it. Rect fetches
 * the RectTransform on first use and caches it.
 */
namespace CyreLor.UI.FARM {

	using UTTools;
	using CyreLor.Localization;

	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	using System;

	using CyreLor.FARM;

	public class ItemPopup : UIBase, IUIItemRect {

		public UIItemType ItemType => UIItemType.ItemPopup;

		public int ID { get; set; }

		private RectTransform rect;
		public RectTransform Rect {
			get {
				if (rect == null) {
					rect = GetComponent<RectTransform> ();
				}
				return rect;
			}
		}

		[SerializeField] private Image bgr;
		[SerializeField] private Image icon;
		[SerializeField] private TextMeshProUGUI text;

		public void DestroySelf () {
			Destroy (gameObject);
		}

		public void Initialize (params object[] parameters) {

			PopupType type = parameters.Get<PopupType> (0);

			UnityEngine.Debug.LogFormat ("Init {0}", type);

			switch (type) {
				case PopupType.Profits:
				case PopupType.Interval: {

						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> (parameters.Get<DataSlotFarm> (0).DataPlant.Reference.Icon);
						// Profits gives the key "popup_profits" and Interval gives
						// "popup_interval"; the icon path comes from the plant data in the
						// parameters.
						text.SetText (("popup_" + type.ToString ().ToLower ()).Translate ());

						break;
					}

				case PopupType.Purchase: {
						bgr.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/button_square_blue");
						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/image_hand_thumbs");
						// The key is "popup_purchase_" plus the part of the string parameter after
						// its first dot, so "shop.gems" yields "popup_purchase_gems". With no dot,
						// IndexOf returns -1 and the whole string is used.
						text.SetText (("popup_" + type.ToString ().ToLower () + "_" + parameters.Get<string> (0).Substring (parameters.Get<string> (0).IndexOf (".") + 1)).Translate ());
						break;
					}

				case PopupType.Box: {

						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Shop/image_box_1");
						// Amounts above 1 use the plural key with the count formatted in; 1 or
						// less uses the singular key with no number.
						if (parameters.Get<double> (0) > 1) {
							text.SetText (string.Format ("popup_boxes".Translate (), parameters.Get<double> (0)));
						} else {
							text.SetText ("popup_box".Translate ());
						}

						break;
					}

				case PopupType.Gold: {

						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/icon_gold");
						// Gold, Seeds and Gems share this pattern: the translated text is a format
						// string, and its placeholder receives the amount passed through
						// ToFormatNumberFarm with argument 3.
						text.SetText (string.Format (("popup_" + type.ToString ().ToLower ()).Translate (), parameters.Get<double> (0).ToFormatNumberFarm (3)));

						break;
					}

				case PopupType.Seeds: {
						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/icon_seeds");
						text.SetText (string.Format (("popup_" + type.ToString ().ToLower ()).Translate (), parameters.Get<double> (0).ToFormatNumberFarm (3)));
						break;
					}

				case PopupType.Gems: {

						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/icon_gems");
						text.SetText (string.Format (("popup_" + type.ToString ().ToLower ()).Translate (), parameters.Get<double> (0).ToFormatNumberFarm (3)));

						break;
					}

				case PopupType.Permanent: {

						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/icon_crown");
						// The placeholder gets the fixed text "3X" rather than a passed amount.
						text.SetText (string.Format (("popup_" + type.ToString ().ToLower ()).Translate (), "3X"));

						break;
					}

				case PopupType.Plants: {
						// The string parameter is itself the icon's resource path.
						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> (parameters.Get<string> (0));
						text.SetText (("popup_" + type.ToString ().ToLower ()).Translate ());
						break;
					}

				case PopupType.TimeWarp: {
						icon.overrideSprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/icon_time_part");
						text.SetText (("popup_" + type.ToString ().ToLower ()).Translate ());
						break;
					}
			}
		}

		public void Move (int index)
		{

		}
	}
}
