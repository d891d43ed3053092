/*
 * Lets the player choose how many units of the configured action's reward to buy and pays for them
 * with one resource. Awake wires each button to a ping-pong scale tween that runs the matching
 * handler as its callback. Start loads the action and resource data and makes the working copies
 * fullPrice and fullReward. AfterShow rebuilds the price views and subscribes UpdateInfo to
 * resource changes, and AfterHide and OnDestroy remove that subscription. Every amount change ends
 * in UpdateInfo, which recomputes the total price and whether the exchange button can be pressed.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class WindowConverter : Window
    {
        [SerializeField]
        private string actionId = "actions.goldtopremium";

        /// <summary>
        /// Sound index played only after an exchange has been paid for.
        /// </summary>
        [SerializeField]
        private int soundBuyPremiumCurrency = 6;

        /// <summary>
        /// A negative value turns the click sound off, because each step handler plays it only when
        /// the index is zero or more.
        /// </summary>
        [SerializeField] 
        [SoundMixerSelector(SoundMixer.UI)]
        private int soundOnButtonClick = 12;

        [SerializeField] private TMP_InputField inputFieldAmount;
        [SerializeField] private RectTransform placePrice;
        [SerializeField] private RectTransform placeReward;
        [SerializeField] private Image imageReward;
        [SerializeField] private Button buttonMin;
        [SerializeField] private Button buttonMinus;
        [SerializeField] private Button buttonPlus;
        [SerializeField] private Button buttonMax;
        [SerializeField] private Button buttonExchange;
        [SerializeField] private RectTransform placeFullPrice;

        private DataAction dataAction;
        private DataResources dataResources;

        /// <summary>
        /// Working copies whose Amount this window edits, while the unit price is always read from
        /// dataAction.Reference.Price.
        /// </summary>
        private ReferencePriceResource fullPrice;
        private ReferenceRewardUniversal fullReward;

        System.Collections.Generic.List<IUIItem> items;

        private ItemPriceView itemFullPrice;

        /// <summary>
        /// Page to return to, which AfterShow limits to Shop or Main.
        /// </summary>
        private Page callFromPage = Page.Main;

        public void OnInputChanged()
        {
            double amount;
            // Text that does not parse as a number leaves the current amount as it was.
            if (!double.TryParse(inputFieldAmount.text, out amount))
            {
                return;
            }
            fullReward.Amount = amount;
            UpdateInfo();
        }

        /// <summary>
        /// Most units the current balance can cover. With a balance of 250 and a unit price of 100
        /// this is floor(2.5) = 2.
        /// </summary>
        private double MaxReward
        {
            get
            {
                double amountMax = System.Math.Floor(dataResources.GetItem<DataResource>(fullPrice.ResourceId).Value / dataAction.Reference.Price.GetAmount(Payer, 1));
                // A balance below one unit's price, such as 50 against 100, floors to 0 and is
                // raised to 1 so the amount never drops below the minimum.
                return amountMax >= 1 ? amountMax : 1;
            }
        }

        protected override void Start()
        {
            base.Start();
            dataAction = ExtensionsBase.GetData<DataAction>(ReferenceType.Actions, actionId);
            dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);

            // The copies are made only when the action data was found.
            if (dataAction != null)
            {
                fullPrice = dataAction.Reference.Price.Clone();
                fullReward = dataAction.Reference.Reward.Clone();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            buttonExchange.onClick.AddListener(TweenExchangeButton);
            buttonMin.onClick.AddListener(TweenMinButton);
            buttonMinus.onClick.AddListener(TweenMinusButton);
            buttonPlus.onClick.AddListener(TweenPlusButton);
            buttonMax.onClick.AddListener(TweenMaxButton);
        }


        private void TweenPlusButton()
        {
            buttonPlus.transform.TweenScale(OnPlusClick, TweenMode.PingPong);
        }

        private void TweenMinusButton()
        {
            buttonMinus.transform.TweenScale(OnMinusClick, TweenMode.PingPong);
        }

        private void TweenMinButton()
        {
            buttonMin.transform.TweenScale(OnMinClick, TweenMode.PingPong);
        }

        private void TweenMaxButton()
        {
            buttonMax.transform.TweenScale(OnMaxClick, TweenMode.PingPong);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // Reads the second show parameter, and any page other than Shop counts as Main.
            callFromPage = parameters.Get<Page>(1);
            if (callFromPage != Page.Shop)
            {
                callFromPage = Page.Main;
            }

            if (dataResources != null)
            {
                // Resource changes rerun UpdateInfo, so the exchange button follows the balance
                // while the window is open.
                dataResources.OnChangedCollection += UpdateInfo;
            }

            // Views from an earlier show are destroyed first, so showing the window again does not
            // stack duplicates.
            if (items != null)
            {
                foreach (IUIItem item in items)
                {
                    item.DestroySelf();
                }
                items.Clear();
            }
            else
            {
                items = new System.Collections.Generic.List<IUIItem>();
            }

            items.Add(ExtensionMethods.Create(UIItemType.ItemPriceViewConverter, placePrice, dataAction.Reference.Price, true));
            items.Add(ExtensionMethods.Create(UIItemType.ItemPriceViewConverter, placeReward, dataAction.Reference.Reward, true));
            // The full-price view is kept in its own field so that UpdateInfo can write the total
            // into it.
            itemFullPrice = ExtensionMethods.Create<ItemPriceView>(UIItemType.ItemPriceViewExchange, placeFullPrice, fullPrice);
            items.Add(itemFullPrice);

            UpdateInfo();
        }

        /// <summary>
        /// Closes the window when it was opened from Main, and otherwise asks the UI to switch back
        /// to the calling page.
        /// </summary>
        private void OnExitReaction()
        {
            if (callFromPage == Page.Main)
            {
                Close(-1f);
            }
            else
            {
                Event(Message.SetPage, callFromPage, 1);
            }
        }
            

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= UpdateInfo;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (dataResources != null)
            {
               dataResources.OnChangedCollection -= UpdateInfo;
            }
        }

        private void UpdateInfo()
        {
            inputFieldAmount.text = fullReward.Amount.ToFormatNumber();
            // Total price is units times the unit price, for example 3 × 100 = 300.
            fullPrice.Amount = fullReward.Amount * dataAction.Reference.Price.Amount;
            itemFullPrice.SetValue(fullPrice.GetAmountString(Payer));

            // The exchange button can be pressed only when the payer can cover the whole total.
            buttonExchange.interactable = fullPrice.Check(Payer);
        }

        private void OnMinClick()
        {
            if (soundOnButtonClick >= 0)
            {
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnButtonClick);
            }

            fullReward.Amount = 1;
            UpdateInfo();
        }

        private void OnMaxClick()
        {
            if (soundOnButtonClick >= 0)
            {
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnButtonClick);
            }

            fullReward.Amount = MaxReward;
            UpdateInfo();
        }

        private void OnMinusClick()
        {
            if (soundOnButtonClick >= 0)
            {
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnButtonClick);
            }

            // Minus stops at 1, and plus stops at MaxReward.
            fullReward.Amount--;
            if (fullReward.Amount < 1)
            {
                fullReward.Amount = 1;
            }
            UpdateInfo();
        }

        private void OnPlusClick()
        {
            if (soundOnButtonClick >= 0)
            {
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnButtonClick);
            }

            fullReward.Amount++;
            if (fullReward.Amount > MaxReward)
            {
                fullReward.Amount = MaxReward;
            }
            UpdateInfo();
        }

        private void OnExchangeClick()
        {
            // The reward is granted only when payment succeeds. Afterwards the UI is told about
            // the exchange and the amount resets to 1 through OnMinClick, which also plays the
            // click sound.
            if (fullPrice.Pay(Payer))
            {
                fullReward.Pay(Payer);
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundBuyPremiumCurrency);
                ExtensionsBase.Reaction(StaticType.UI, Message.Exchange);
                OnMinClick();
            }
        }

        private void TweenExchangeButton()
        {
            buttonExchange.transform.TweenScale(OnExchangeClick, TweenMode.PingPong);
        }
    }
}
