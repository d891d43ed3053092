/*
 * Drives a spinning reward wheel window. Each show rebuilds the ad and gem price views, builds the
 * reward icons once, and refreshes the ad counter every second and whenever the loot box data
 * changes. Either button plays a scale tween, then tries to buy a spin; a successful purchase
 * starts the Spin coroutine. Spin rotates the wheel through timed phases and stops on a reward
 * drawn from the loot box. It then pays that reward and requests the congratulation page. While a
 * spin is running, the window ignores show and hide requests and further purchases.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CyreLor.UI;

namespace CyreLor
{
    public class WindowRoulette : Window
    {
        [SerializeField] private string rouletteId = "roulettes.main";
        [SerializeField] private float rotationSpeed = 30;
        [SerializeField] private float slowRotationSpeed = 50;
        [SerializeField] private float acceleration = 10;
        [SerializeField] private float slow = 100;
        [SerializeField] private Clamper timer = new Clamper(1f, 1, 2);
        [SerializeField] private Button buttonExit;
        [SerializeField] private Button adsButton;
        [SerializeField] private RectTransform priceAdsPlacement;
        [SerializeField] private Button priceButton;
        [SerializeField] private RectTransform pricePlacement;
        [SerializeField] private RectTransform[] rewardPlaces;
        [SerializeField] private RectTransform rewardsRoot;
        [SerializeField] private TextMeshProUGUI textTimer;
        [SerializeField] private TextMeshProUGUI textCount;
        /// <summary>
        /// Maps each reward to the wheel slot holding its icon; built once in UpdateInfo and read
        /// by Spin to find where the drawn reward sits.
        /// </summary>
        private Dictionary<IPrice, RectTransform> rewards = null;
        private ItemPriceView priceADS;
        private ItemPriceView priceGem;
        private DataLootBox dataRoulette;
        /// <summary>
        /// Non-null while a spin runs; it blocks new purchases and Show calls, and Spin clears it
        /// at the end.
        /// </summary>
        private Coroutine spin;
        protected override void Awake()
        {
            base.Awake();
            adsButton.onClick.AddListener(OnAdsButtonClick);
            priceButton.onClick.AddListener(OnPriceButtonClick);
        }
        protected override void Start()
        {
            base.Start();
            dataRoulette = this.GetData<DataLootBox>(ReferenceType.LootBox, rouletteId);
            dataRoulette.OnChangedItem += UpdateTimer;
        }
        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            UpdateInfo();
            // Each show starts another one-second refresh loop on top of the event subscription
            // made in Start.
            StartCoroutine(Timer());
        }
        private void GetRandomUnits()
        {

        }
        private IEnumerator Timer()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                UpdateTimer();
            }
        }
        private void UpdateTimer()
        {
            // A count of zero hides the ad counter's timer text being hidden only when ads remain;
            // with zero the timer is shown instead and the ad button is disabled.
            double count = dataRoulette.GetCount(Payer);
            textTimer.gameObject.SetActive(count == 0);
            textTimer.text = dataRoulette.Reference.Requirement.Text(Payer);
            textCount.text = count + "/" + dataRoulette.Reference.MaxADS;
            adsButton.interactable = count >= 1;
            priceADS.UpdateFonts();
        }
        private void UpdateInfo()
        {
            // Price views are destroyed and recreated on every show so they reflect the current
            // reference prices.
            if (priceADS != null)
            {
                priceADS.DestroySelf();
            }
            priceADS = ExtensionMethods.Create<ItemPriceView>(UIItemType.ItemPriceViewEarningPink, priceAdsPlacement, dataRoulette.Reference.AdsPrice,adsButton);
            if (priceGem != null)
            {
                priceGem.DestroySelf();
            }
            priceGem = ExtensionMethods.Create<ItemPriceView>(UIItemType.ItemPriceViewEarningGreen, pricePlacement, dataRoulette.Reference.Price, priceButton);
            
            UpdateTimer();
            // Reward icons are built only on the first show; rewardPlaces needs at least as many
            // entries as there are rewards. A repeated reward overwrites its earlier slot, so the
            // later slot wins.
            if (rewards == null)
            {
                rewards = new Dictionary<IPrice, RectTransform>();
                int i = 0;
                Debug.LogErrorFormat("Roulette rewards: {0}", dataRoulette.Reference.Rewards.Rewards);
                foreach (var item in dataRoulette.Reference.Rewards.Rewards)
                {
                    RectTransform newRewardPlace = rewardPlaces[i];
                    var newReward = ExtensionMethods.Create(UIItemType.ItemSpin, rewardPlaces[i], item);
                    rewards[item] = newRewardPlace;
                    i++;
                }
            }
        }
        private void OnAdsButtonClick()
        {
            adsButton.transform.TweenScale(AfterTweenADS);
        }
        private void OnPriceButtonClick()
        {
            priceButton.transform.TweenScale(AfterTweenPrice);
        }
        private void AfterTweenADS()
        {
            if (spin != null)
            {
                return;
            }
            // Passing true requests an ad purchase; the spin starts only later, in AfterADS, and
            // only if the callback reports success.
            if (!dataRoulette.Buy(Payer, true, AfterADS))
            {
                Debug.LogErrorFormat("Can't ads bonus: {0}", dataRoulette.Reference.AdsPrice.PlacementId);
                Event(Message.ShowWarning, "c_ads_no_video".Translate(), 2);
                return;
            }
        }
        private void AfterADS(bool result)
        {
            if (result)
            {
                spin = StartCoroutine(Spin());
            }
        }
        private void AfterTweenPrice()
        {
            if (spin != null)
            {
                return;
            }
            // A failed gem purchase sends the player to the gem shop instead of spinning.
            if (!dataRoulette.Buy(Payer, false))
            {
                Debug.LogErrorFormat("Can't buy bonus: {0}", dataRoulette.Id);
                StaticType.UI.Reaction(Message.RequestPage, Page.GemShop);
                return;
            }
            spin = StartCoroutine(Spin());
        }
        public override void Show(bool show, params object[] parameters)
        {
            // Show and hide requests are dropped while the wheel turns, so the window stays open
            // until the reward is paid.
            if (spin == null)
            {
                base.Show(show, parameters);
            }
        }
        private IEnumerator Spin()
        {
            float time = timer.RandomValue();
            Vector3 currentEuler = rewardsRoot.eulerAngles;
            float rotationSpeed = 0;
            // Phase one accelerates from rest; with acceleration 10 and rotationSpeed 30 it takes
            // about 3 seconds.
            while (rotationSpeed < this.rotationSpeed)
            {
                yield return null;
                rotationSpeed += Time.deltaTime * acceleration;
                currentEuler.z += rotationSpeed * Time.deltaTime;
                rewardsRoot.eulerAngles = currentEuler;
            }
            // Phase two keeps full speed for a random duration taken from timer.
            while (time > 0)
            {
                yield return null;
                time -= Time.deltaTime;
                currentEuler.z += rotationSpeed * Time.deltaTime;
                rewardsRoot.eulerAngles = currentEuler;
            }
            // Phase three brakes at the slow rate down to slowRotationSpeed. With the defaults (30
            // against 50) it is skipped.
            while (rotationSpeed > slowRotationSpeed)
            {
                yield return null;
                rotationSpeed -= Time.deltaTime * slow;
                currentEuler.z += rotationSpeed * Time.deltaTime;
                rewardsRoot.eulerAngles = currentEuler;
            }
            // The reward is drawn only now, and its slot is looked up by the same instance, so
            // GetOne must return one of the keys stored in rewards.
            IPrice reward = dataRoulette.Reference.Rewards.GetOne();
            RectTransform target = rewards[reward];
            // eulerAngles reports 0 to 360, so this exits only when the target slot's world angle
            // is between 0 and 10 degrees.
            while (Mathf.Abs(target.eulerAngles.z) > 10)
            {
                yield return null;
                currentEuler.z += rotationSpeed * Time.deltaTime;
                rewardsRoot.eulerAngles = currentEuler;
            }
            // The final brake is five times the slow rate: 500 per second squared stops 30 degrees
            // per second in about 0.06 seconds.
            while (rotationSpeed > 0)
            {
                yield return null;
                rotationSpeed -= Time.deltaTime * slow * 5;
                currentEuler.z += rotationSpeed * Time.deltaTime;
                rewardsRoot.eulerAngles = currentEuler;
            }
            // Snaps the wheel so the target slot's own rotation is cancelled and it ends exactly
            // upright.
            rewardsRoot.eulerAngles = -target.localEulerAngles;
            reward.Pay(Payer);
            spin = null;
            StaticType.UI.Reaction(Message.RequestPage, Page.CongratulationRoulette, Page.Roulette, reward);
        }
    }
}
