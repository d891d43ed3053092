/*
 * Main menu window that looks up four data entries by their serialized ids in Awake and shows or
 * hides menu widgets from them. The peoples-bonus placer shows while that long is zero. The
 * free-ads placer shows while neither the remove-ads nor the VIP purchase is owned. The Instagram
 * button shows while its flag is false, and the offer button shows while VIP sale time remains and
 * the VIP is unbought. Change events re-run UpdateData or UpdateTimer; they are attached in Awake
 * and detached in OnDestroy. While offer time remains, UpdateTimer repeats every second through a
 * coroutine.
 */
using System;
using System.Collections;
using DORLERA;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
	public class WindowMainMenu : Window
	{
		[SerializeField]
		string dataPeoplesBonusId = "longs.peoples.bonus";
		[SerializeField]
		string dataPurchaseRemoveAdsId = "zalrarel.citygangs.removeads";
		[SerializeField]
		string dataPurchaseVIPId = "zalrarel.citygangs.offers.ironman";
		[SerializeField]
		string instagramOpenId = "bools.instagramOpen";
        

		[SerializeField]
		TextMeshProUGUI rankText;
		[SerializeField]
		RectTransform getFreeADSButtonPlacer;
        [SerializeField]
        RectTransform offerButtonPlacer;
		[SerializeField]
		RectTransform peoplesBonusPlacer;
		[SerializeField]
		Button editUserNicknameButton;
		[SerializeField]
        TextMeshProUGUI offerTimeLeft;
        [SerializeField]
        RateUsHelperCityGangs rateUsHelper;
        [SerializeField]
        GameObject instagramButton;

		DataLong dataPeoplesBonus;
		DataPurchase dataPurchaseADS;
        DataPurchase dataPurchaseVIP;
		DataBool dataInstagram;


        /// <summary>
        /// Handle to the pending one-second refresh; UpdateTimer stops it before starting another,
        /// so at most one refresh is waiting at a time.
        /// </summary>
        Coroutine timeUpdate;
        void UpdateTimer()
        {
        	if (offerButtonPlacer != null)
	        {
		        double interval = 0;
		        if (dataPurchaseVIP != null)
		        {
			        // Left is the remaining sale time; once it is zero or less, the text is no
			        // longer refreshed and no new coroutine starts, which ends the countdown loop.
			        interval = dataPurchaseVIP.Reference.SaleRequirement.Left;
			        if (interval > 0)
			        {
				        offerTimeLeft.text = interval.ToTime();
				        if (timeUpdate != null)
					        StopCoroutine(timeUpdate);
				        timeUpdate = StartCoroutine(OnTimeoutUpdate());
			        }
		        }
                
                // Example: Left = 90 and Count = 0 shows the button with 90 formatted by ToTime;
                // Count = 1 hides the button, although the one-second refresh keeps running while
                // time remains.
                var enabled = dataPurchaseVIP != null && interval > 0 && dataPurchaseVIP.Count < 1;

		        offerButtonPlacer.gameObject.SetActive(enabled);
	        }
        }
        /// <summary>
        /// Waits one second, then re-enters UpdateTimer, which schedules the next wait only if time
        /// still remains.
        /// </summary>
        IEnumerator OnTimeoutUpdate()
        {
            yield return new WaitForSeconds(1);
            UpdateTimer();
        }

        void OnTweenEditUsername()
        {
        	editUserNicknameButton.transform.TweenScale(OnEditUserNameClick);
        }

        void OnEditUserNameClick()
        {
        	Event(Message.SetPage, Page.EditUserName, Page.Base);
        }

        public void OnPlayClick()
        {
        	Event(Message.ToBattle);
        }

		protected override void Awake()
		{
			base.Awake();

			dataPeoplesBonus = ReferenceType.Longs.GetData<DataLong>(dataPeoplesBonusId);
			dataPurchaseADS = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseRemoveAdsId);
			dataPurchaseVIP = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseVIPId);
			dataInstagram = ReferenceType.Bools.GetData<DataBool>(instagramOpenId);

			// A click goes straight to OnEditUserNameClick, which posts SetPage for
			// Page.EditUserName with Page.Base.
			if (editUserNicknameButton != null)
				editUserNicknameButton.onClick.AddListener(OnEditUserNameClick);

			if (dataPeoplesBonus != null)
				dataPeoplesBonus.OnChangedItem += UpdateData;

			if (dataPurchaseADS != null)
				dataPurchaseADS.OnChangedItem += UpdateData;

			// VIP purchase changes refresh only the timer and offer button, not the free-ads
			// placer.
			if (dataPurchaseVIP != null)
				dataPurchaseVIP.OnChangedItem += UpdateTimer;

		}

		void UpdateMoney()
		{


		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (dataPeoplesBonus != null)
			{
				dataPeoplesBonus.OnChangedItem -= UpdateData;
				dataPeoplesBonus = null;
			}

			if (dataPurchaseADS != null)
				dataPurchaseADS.OnChangedItem -= UpdateData;

			if (dataPurchaseVIP != null)
				dataPurchaseVIP.OnChangedItem -= UpdateTimer;
		}

        /// <summary>
        /// Each show re-reads all data and restarts the timer, so changes made while the window was
        /// hidden appear.
        /// </summary>
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            UpdateData();
            UpdateTimer();
        }

        protected override void Start()
        {
            base.Start();

            UpdateData();


            if(gameObject.activeSelf)
                UpdateTimer();


        }

        void UpdateData()
        {
            if (peoplesBonusPlacer != null && dataPeoplesBonus != null)
	            peoplesBonusPlacer.gameObject.SetActive(dataPeoplesBonus.Value == 0);

            if (getFreeADSButtonPlacer != null)
	            getFreeADSButtonPlacer.gameObject.SetActive(dataPurchaseADS != null && dataPurchaseADS.Count < 1 && dataPurchaseVIP.Count < 1);

            // The rate-us helper is re-initialised with the window's Payer on every data refresh.
            rateUsHelper.Init(Payer);

            if (instagramButton != null && dataInstagram != null)
            {
                instagramButton.SetActive(!dataInstagram.Value);
            }

        }
    }
}
