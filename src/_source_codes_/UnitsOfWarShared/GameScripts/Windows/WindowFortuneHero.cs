/*
 * Runs a roulette window whose prizes are unbought heroes. Showing the window rewrites the loot
 * box's reward entries to random unbought heroes and maps each reward to a sector index. It then
 * shows either the roll cost with the start button or the gold still missing. While idle, the
 * sector toggles blink in an alternating pattern once a second. Pressing start stops the blinking
 * and steps a highlight through the toggles: it speeds up, holds speed, then slows onto the sector
 * of a reward drawn in advance, and only then are the price and reward paid and the congratulation
 * page requested.
 */
using CyreLor;
using CyreLor.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowFortuneHero : Window
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button startFortune;

        [SerializeField] private TextMeshProUGUI rollCostText;
        [SerializeField] private Toggle[] sectorToggles;
        [SerializeField] private Image[] sectorIcons;
        [SerializeField] private RectTransform rollInInfoPlace;
        [SerializeField] private TextMeshProUGUI rollInAmountText;

        /// <summary>
        /// Id used by Start to fetch the loot box; FillRoulettePage looks up the same literal id
        /// itself instead of reading this field.
        /// </summary>
        [SerializeField] private string rouletteId = "roulettes.main";
        [SerializeField] private string resourceGoldId = "resources.gold";

        /// <summary>
        /// Steps per second the highlight must reach before the constant-speed phase; acceleration
        /// is added twice per step while speeding up and once per step is taken off while slowing
        /// down.
        /// </summary>
        [SerializeField] private float maxRotationSpeed = 20;
        [SerializeField] private float acceleration = 1f;

        [SerializeField] private Coroutine spin;

        private Coroutine wait;
        /// <summary>
        /// Maps each reward object to its sector index; Spin looks the drawn reward up here, so it
        /// must be one of the keys that UpdateInfo added.
        /// </summary>
        private Dictionary<IPrice, int> rewards;
        private DataLootBox dataRoulette;
        private DataResource dataGold;
        private DataUnitsHero allUnits;
        /// <summary>
        /// Index of the highlighted toggle; it persists between spins, so each spin starts from
        /// where the last one stopped.
        /// </summary>
        private int curentSector;

        private void TweenCloseButton()
        {
            closeButton.transform.TweenScale(OnCloseClick);
        }

        private void OnCloseClick()
        {
            UI.Reaction(
                Message.RequestPage,
                pageOnClose
                );
        }

        private void OnTweenStartRotationButton()
        {
            startFortune.transform.TweenScale(OnStartRotation);
        }

        private void OnStartRotation()
        {
            // A running spin blocks a second one; both buttons stay disabled until Spin re-enables
            // them after paying out.
            if (spin == null)
            {
                startFortune.interactable = false;
                closeButton.interactable = false;
                spin = StartCoroutine(Spin());
            }
        }

        protected override void Start()
        {
            base.Start();

            // Loaded once; OnEnable subscribes only to data that is already loaded.
            if (dataRoulette == null)
            {
                dataRoulette = this.GetData<DataLootBox>(ReferenceType.LootBox, rouletteId);
            }

            if (dataGold == null)
            {
                dataGold = this.GetData<DataResource>(ReferenceType.Resources, resourceGoldId);
            }
        }

        private void OnEnable()
        {
            if (dataRoulette != null)
            {
                dataRoulette.OnChangedItem += UpdateInfo;
            }

            if (dataGold != null)
            {
                dataGold.OnChangedItem += UpdateInfo;
            }
        }

        private void OnDisable()
        {
            if (dataRoulette != null)
            {
                dataRoulette.OnChangedItem -= UpdateInfo;
            }

            if (dataGold != null)
            {
                dataGold.OnChangedItem -= UpdateInfo;
            }
        }

        private void UpdateTimer()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            startFortune.onClick.AddListener(OnTweenStartRotationButton);
            closeButton.onClick.AddListener(TweenCloseButton);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (dataRoulette != null)
            {
                dataRoulette.OnChangedItem -= UpdateInfo;
            }

            if (dataGold != null)
            {
                dataGold.OnChangedItem -= UpdateInfo;
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            // Parameter 1 is the page to return to; Page.None keeps the previous one.
            var page = parameters.Get<Page>(1);

            if (page != Page.None)
            {
                pageOnClose = page;
            }

            if (allUnits == null)
            {
                allUnits = this.GetDatas<DataUnitsHero>(ReferenceType.Units);
            }

            startFortune.interactable = true;
            FillRoulettePage();
            UpdateInfo();
        }

        [ContextMenu("FillRoulette")]
        private void FillRoulettePage()
        {
            var rewards = this.GetData<DataLootBox>(ReferenceType.LootBox, "roulettes.main").Reference.Rewards.Items;
            // The prize count is capped by the number of unbought heroes, e.g. 8 rewards and 5
            // unbought heroes rewrite only the first 5 rewards, and the rest keep their earlier
            // ids; the cap also lets the draw loop below finish, since it needs that many distinct
            // unbought heroes.
            int itemsCount = Mathf.Min(rewards.Count, allUnits.Items.FindAll(x => !((DataUnitHero)x).Bought).Count);
            List<DataUnitHero> randomOfferItems = new List<DataUnitHero>();
            DataUnitHero unitHeroItem = null;

            while (randomOfferItems.Count < itemsCount)
            {
                unitHeroItem = allUnits.Random;

                if (unitHeroItem.Bought == false && !randomOfferItems.Contains(unitHeroItem))
                {
                    randomOfferItems.Add(unitHeroItem);
                }
            }

            // Reward i gets hero i's reference id, so the prize on that sector becomes that hero.
            for (int i = 0; i < randomOfferItems.Count; i++)
            {
                ((ReferencePrice)rewards[i]).ResourceId = randomOfferItems[i].ReferenceId;
            }
        }

        private void UpdateInfo()
        {
            UpdateTimer();

            // Created once; entries are overwritten by key on every refresh rather than rebuilt.
            if (this.rewards == null)
            {
                this.rewards = new Dictionary<IPrice, int>();
                Debug.LogErrorFormat("Roulette rewards: {0}", dataRoulette.Reference.Rewards.Rewards);
            }

            int counterReward = 0;
            // Sector index follows the order of the rewards, and it also indexes sectorIcons and
            // sectorToggles, so those arrays need at least as many entries.
            foreach (var item in dataRoulette.Reference.Rewards.Rewards)
            {
                this.rewards[item] = counterReward;
                var iconforImage = ResourcesLoader.Load<Sprite>(item.Icon);

                if (iconforImage != null)
                {
                    sectorIcons[counterReward].sprite = iconforImage;
                }

                // Toggles only display the highlight, so the player cannot switch them.
                sectorToggles[counterReward].interactable = false;

                counterReward++;
            }

            RestartWaiter();

            // If the roll is affordable, show the cost and the start button; otherwise show the
            // missing gold, e.g. a cost of 100 with 60 gold shows 40.
            if (dataRoulette.Reference.Price.Check(Payer, 1))
            {
                if (rollCostText != null)
                {
                    rollCostText.text = dataRoulette.Reference.Price.GetAmount(Payer, 1).ToString();
                }
                
                startFortune.gameObject.SetActive(true);
                rollInInfoPlace.gameObject.SetActive(false);
            }
            else
            {
                startFortune.gameObject.SetActive(false);

                if (rollInAmountText != null)
                {
                    rollInAmountText.text = (dataRoulette.Reference.Price.GetAmount(Payer, 1) - dataGold.Value).ToString();
                }

                rollInInfoPlace.gameObject.SetActive(true);
            }
        }

        private IEnumerator SpinWait()
        {
            yield return new WaitForSeconds(1f);

            // Reschedules only while the object is active, since coroutines cannot start on an
            // inactive object.
            if (gameObject.activeSelf)
            {
                RestartWaiter();
            }
        }

        private void RestartWaiter()
        {
            if (wait != null)
            {
                StopCoroutine(wait);
                wait = null;
            }

            // No blinking while a spin owns the toggles; Spin clears this field when it ends, and
            // the later UpdateInfo restarts the blinking.
            if (spin == null)
            {
                // Even toggles get the opposite of toggle 0's current state and odd toggles get
                // the same state: if toggle 0 is on, evens turn off and odds on, and a second
                // later it flips back.
                bool isFirstActiveFirst = sectorToggles[0].isOn;
                int i = 0;

                foreach (var item in sectorToggles)
                {
                    if (i % 2 == 0)
                    {
                        item.isOn = !isFirstActiveFirst;
                    }
                    else
                    {
                        item.isOn = isFirstActiveFirst;
                    }

                    i++;
                }


                if (gameObject.activeSelf)
                {
                    wait = StartCoroutine(SpinWait());
                }
            }
        }

        private void SelectNextSector()
        {
            sectorToggles[curentSector].isOn = false;

            curentSector++;
            if (curentSector >= sectorToggles.Length)
            {
                curentSector = 0;
            }

            sectorToggles[curentSector].isOn = true;
        }

        private IEnumerator Spin()
        {
            // The outcome is fixed before any animation; the animation only steers onto it.
            IPrice reward = dataRoulette.Reference.Rewards.GetOne();

            float rotationSpeed = 4;
            float deltaForStep = 0;

            while (rotationSpeed < maxRotationSpeed)
            {
                yield return null;

                // Each step waits 1/rotationSpeed seconds of summed frame time, so rotationSpeed
                // is steps per second.
                if (deltaForStep < 1 / rotationSpeed)
                {
                    deltaForStep += Time.deltaTime;
                }
                else
                {
                    SelectNextSector();
                    deltaForStep = 0;
                    // With acceleration 1 the speed runs 4, 6, 8 and so on up to 20, which takes 8
                    // steps at the default maximum.
                    rotationSpeed += acceleration * 2;
                }
            }

            float timerConstRotation = 0;

            // Sector one before the target, wrapping round: with 8 toggles and target 0 it gives
            // 7, so slowing starts one step short of the prize.
            int reducePosition = ((sectorToggles.Length + this.rewards[reward] - 1) % sectorToggles.Length);

            // Holds top speed for at least 3 seconds and then until the highlight sits on that
            // sector.
            while (timerConstRotation < 3 || curentSector != reducePosition)
            {
                yield return null;

                if (deltaForStep < 1 / rotationSpeed)
                {
                    deltaForStep += Time.deltaTime;
                }
                else
                {
                    SelectNextSector();
                    deltaForStep = 0;
                }

                timerConstRotation += Time.deltaTime;
            }            
                        
            // Slows by acceleration each step; the loop ends only once the speed is at most 1 and
            // the highlight is on the target, which can take extra laps.
            while (rotationSpeed > 1 || curentSector != this.rewards[reward])
            {
                yield return null;

                if (deltaForStep < 1 / rotationSpeed)
                {
                    deltaForStep += Time.deltaTime;
                }
                else
                {
                    SelectNextSector();
                    deltaForStep = 0;
                    rotationSpeed -= acceleration;
                }

                // Below 1 the speed is held at 0.7, about 1.4 s per step, so the final crawl keeps
                // moving until it reaches the target.
                if (rotationSpeed < 1)
                {
                    rotationSpeed = .7f;
                }
            }

            // The roll is charged and the prize given only after the highlight stops.
            dataRoulette.Reference.Price.Pay(Payer);
            reward.Pay(Payer);

            // Cleared before the delays so RestartWaiter can blink again and a new spin is
            // allowed.
            spin = null;

            yield return new WaitForSeconds(1);

            // Opens the congratulation page with Roulette as the page to return to and the won
            // reward.
            this.Reaction(
                StaticType.UI,
                Message.SetPage,
                Page.Congratulation,
                Page.Roulette,
                reward
                );

            closeButton.interactable = true;
            startFortune.interactable = true;

            yield return new WaitForSeconds(4);
            // Refreshes the cost and the sectors and restarts the blinking after the
            // congratulation delay.
            UpdateInfo();
        }
    }
}
