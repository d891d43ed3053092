/*
 * Shows the farm market window in one of two modes, chosen by the serialized nextSeason flag. One
 * mode is a market screen that unlocks once enough slots are filled; the other only shows the seed
 * total and advances the season. AfterShow counts filled slots into opened and fills the texts,
 * Update refreshes the button label and countdown every frame from that count, and CheckToMarket
 * routes the main button press. An unlocked market whose timer is still running is entered by
 * paying MarketPrice, and its callback OnAdsComplete then continues to the harvest page just as a
 * finished timer does.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    public class WindowMarket : WindowFarm
    {
        [SerializeField] private Button btnClose, btnMarket;
        [SerializeField] private TextMeshProUGUI text1, text2, text3, value1, value2, value3, value4, title, buttonText;
        [SerializeField] private RectTransform imagesRectLocked, imagesRectUnlocked;
        /// <summary>
        /// In next-season mode the close button gets no listener, and the market button advances
        /// the season instead of opening the market.
        /// </summary>
        [SerializeField] private bool nextSeason;
        /// <summary>
        /// Number of filled slots, counted in AfterShow; Update and CheckToMarket compare it with
        /// MarketOpensAt, so they use the count from the last show, or 0 before any show.
        /// </summary>
        private int opened;

        private RequirementTimeResource marketOpens;
        /// <summary>
        /// Read from Farm.Reference on first use and cached for later calls.
        /// </summary>
        private RequirementTimeResource MarketOpens
        {
            get
            {
                if (marketOpens == null)
                {
                    marketOpens = Farm.Reference.TimeMarketOpens;
                }

                return marketOpens;
            }
        }

        private ReferencePriceAds marketPrice;
        private ReferencePriceAds MarketPrice
        {
            get
            {
                if (marketPrice == null)
                {
                    marketPrice = Farm.Reference.MarketPrice;
                }

                return marketPrice;
            }
        }


        protected override void Init()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.Init();

            if (!nextSeason)
            {
                btnClose.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base); });
            }
            btnMarket.onClick.AddListener(CheckToMarket);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            // Whole seeds only: for example 15.7 becomes 15, shown as "+15" and, when the market
            // is unlocked, as a bonus of 30 followed by a percent sign.
            double toMarket = Math.Floor(Farm.CalculateSeeds());
            if (nextSeason)
            {
                value4.SetText("+" + toMarket.ToFormatNumberFarm());
            }
            else
            {
                imagesRectLocked.localScale = new Vector3(1f, 1f, 1f);
                title.SetText("market_title".Translate());
                value4.SetText("");
                opened = 0;
                var items = ExtensionsBase.GetDatas<CyreLor.FARM.DataSlotsFarm>(ReferenceType.Slots);
                for (int i = 0; i < items.Items.Count; i++)
                {
                    if (((CyreLor.FARM.DataSlotFarm)items.Items[i]).IsFilled)
                    {
                        opened++;
                    }
                }

                // Example: with 3 filled slots and a MarketOpensAt of 4 the locked branch runs,
                // and the button then only closes the window.
                if (opened >= Farm.Reference.MarketOpensAt)
                {
                    imagesRectLocked.gameObject.SetActive(false);
                    imagesRectUnlocked.gameObject.SetActive(true);
                    text1.SetText("market_about".Translate());
                    value1.SetText("+" + toMarket.ToFormatNumberFarm());
                    value2.SetText("+" + (toMarket * 2d).ToFormatNumberFarm() + "%");
                    text2.gameObject.SetActive(false);
                    text3.gameObject.SetActive(true);
                    value3.gameObject.SetActive(true);
                }
                else
                {
                    imagesRectLocked.gameObject.SetActive(true);
                    imagesRectUnlocked.gameObject.SetActive(false);
                    text1.SetText("market_requirement".Translate());
                    text2.gameObject.SetActive(true);

                    // Only the locked branch sets the button label here; when unlocked, Update
                    // rewrites it every frame.
                    buttonText.SetText("market_button_understood".Translate());
                }
            }
        }

        void Update()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            if (nextSeason)
            {
                return;
            }

            if (opened >= Farm.Reference.MarketOpensAt)
            {
                // A Left of zero or less means the market is open; otherwise the button offers
                // paying to open it now.
                buttonText.SetText(MarketOpens.Left <= 0 ? "market_button_toMarket".Translate() : "market_button_ad".Translate());
                // At exactly 0 the countdown stays visible showing zero time; it is hidden only
                // once Left goes negative.
                if (MarketOpens.Left < 0)
                {
                    text3.gameObject.SetActive(false);
                    value3.gameObject.SetActive(false);
                }
                else
                {
                    // Left is truncated to whole units before being formatted as a time string.
                    value3.SetText(ExtensionMethods.GetTimeString((int)MarketOpens.Left, 3, true));
                }
            }
        }

        void CheckToMarket()
        {
            if (nextSeason)
            {
                NextSeason();
                return;
            }

            if (opened >= Farm.Reference.MarketOpensAt)
            {
                if (MarketOpens.Left <= 0)
                {
                    ToHarvest();
                }
                else
                {
                    // If the check fails nothing happens and the window stays open.
                    if (MarketPrice.Check(Payer))
                    {
                        MarketPrice.Pay(Payer, OnAdsComplete);
                    }
                }
            }
            else
            {
                // Locked market: the button only acknowledges the requirement and closes.
                Close(-1);
            }
        }
        /// <summary>
        /// Callback from MarketPrice.Pay; on success it records the ad with the farm before
        /// entering the harvest, otherwise it requests the ads error page.
        /// </summary>
        void OnAdsComplete(bool complete)
        {
            if (complete)
            {
                Farm.AdsComplete();
                ToHarvest();
            }
            else
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.AdsError);
            }
        }
        /// <summary>
        /// Requests the harvest page first and sends the ToHarvest message after that request.
        /// </summary>
        void ToHarvest()
        {
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Harvest);
            ExtensionsBase.Reaction(StaticType.UI, Message.ToHarvest);
        }

        /// <summary>
        /// Advances the farm season data first, so the NextSeason broadcast and the bonus page
        /// request go out after the data has changed.
        /// </summary>
        void NextSeason()
        {
            ExtensionsBase.GetDatas<CyreLor.FARM.DataFarm>(ReferenceType.Farm).NextSeason();
            ExtensionsBase.Reaction(StaticType.UI, Message.NextSeason);
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.NextSeasonBonus);
        }
    }
}
