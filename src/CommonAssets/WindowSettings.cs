/*
 * Fills the settings window. Awake looks up the user id, user name and offer purchase data by
 * their ids. Each show writes the app version, nickname and user id, and shows or hides the
 * rate-us and remove-ads buttons from stored flags and purchase counts. UpdateToggleStrings sets
 * each switch caption to its translated on or off text from the toggle's state.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
	public class WindowSettings : Window
	{
		[SerializeField]
		private Toggle soundSwitcherToggle;
		[SerializeField]
		private Toggle musicSwitcherToggle;
		[SerializeField]
		private Toggle vibrationSwitcherToggle;
		[SerializeField]
		private RectTransform freeADSButtonRect;
		[SerializeField]
		private RectTransform rateUsButton;
		[SerializeField]
		private TextMeshProUGUI soundSwitcherText;
		[SerializeField]
		private TextMeshProUGUI musicSwitcherText;
		[SerializeField]
		private TextMeshProUGUI vibrationSwitcherText;
		[SerializeField]
		private TextMeshProUGUI userNickNameText;
		[SerializeField]
		private TextMeshProUGUI appVersionText;
		[SerializeField]
		private TextMeshProUGUI userIDText;
		[SerializeField]
		private string dataUserNameStringId = "strings.login";
		[SerializeField]
		private string rateUsId = "bools.rateUs";

        [SerializeField]
		private string dataUserIdRefId = "strings.playerId";
		[SerializeField]
        private string dataPurchaseRemoveAdsId = "zalrarel.mergeship.purchases.adsremove";

        [SerializeField]
        private string dataPurchaseOfferId = "zalrarel.citygangs.offers.ironman";

        private DataString dataString;
		private DataString dataStringUserId;
		private DataPurchase dataPurchaseOffer;

        /// <summary>
        /// The captions match the toggles only at the moment this runs; it reads isOn and never
        /// changes it.
        /// </summary>
        public void UpdateToggleStrings()
		{
			if (soundSwitcherToggle.isOn)
			{
				soundSwitcherText.text = "caption_sound_on".Translate();
			}
			else
			{
				soundSwitcherText.text = "caption_sound_off".Translate();
			}

			if (musicSwitcherToggle.isOn)
			{
				musicSwitcherText.text = "caption_music_on".Translate();
			}
			else
			{
				musicSwitcherText.text = "caption_music_off".Translate();
			}

			if (vibrationSwitcherToggle.isOn)
			{
				vibrationSwitcherText.text = "caption_vibration_on".Translate();
			}
			else
			{
				vibrationSwitcherText.text = "caption_vibration_off".Translate();
			}
		}

		/// <summary>
		/// The three data objects are fetched once here and reused on every show, so UpdateData
		/// relies on Awake having run first.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			dataStringUserId = ReferenceType.Strings.GetData<DataString>(dataUserIdRefId);
			dataString = ReferenceType.Strings.GetData<DataString>(dataUserNameStringId);
			dataPurchaseOffer = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseOfferId);
		}

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            UpdateData();
        }

        private void OnSoundSwitch()
		{
		}

		private void OnMusicSwitch()
		{
		}

		private void OnSoundSwitchTween()
		{
			soundSwitcherToggle.transform.TweenScale(OnSoundSwitch);
		}
        
		private void OnMusicSwitchTween()
		{
			musicSwitcherToggle.transform.TweenScale(OnMusicSwitch);
		}

		private void UpdateData()
		{
			if(appVersionText)
			{
                // The version comes from the development info service, after the translated
                // caption and a colon.
                appVersionText.text = "c_version".Translate() + ": " + StaticType.DevelopmentInfo.Instance<IDevelopmentInfo>().Version;
			}
			if(userNickNameText)
			{
				userNickNameText.text = dataString.Value;
			}
			if(userIDText)
			{
				userIDText.text = "c_id".Translate() + ": " + dataStringUserId.Value;
			}
			// Rate-us visibility is read on every show: a true flag hides the button and false
			// shows it. If the flag or the button is missing, the button is left as it is.
			var dataRateUs = ReferenceType.Bools.GetData<DataBool>(rateUsId);
			if (dataRateUs != null && rateUsButton != null)
			{
				if (dataRateUs.Value == true)
				{
					rateUsButton.gameObject.SetActive(false);
				}
				else
				{
					rateUsButton.gameObject.SetActive(true);
				}
			}
			var dataPurchaseRemove = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseRemoveAdsId);

			// The remove-ads button appears only when the remove-ads purchase data exists and both
			// it and the offer purchase have a count below one. For example, counts 0 and 0 show
			// it, while a count of 1 on either one hides it, as does missing remove-ads data.
			if (freeADSButtonRect != null)
			{
			    if (dataPurchaseRemove != null && dataPurchaseRemove.Count < 1 && dataPurchaseOffer.Count < 1) 
			    {
			        freeADSButtonRect.gameObject.SetActive(true);

			    }
			    else
			    {
                    freeADSButtonRect.gameObject.SetActive(false);
                }
			}


        }
    }
}
