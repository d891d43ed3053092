/*
 * A Unity UI component that shows one farm garden slot and turns pointer input into farming
 * actions on its DataSlotFarm. Initialize must run first: it stores the slot data, registers for
 * UI messages and hooks handlers onto slot, gold, plant level-up and sun-bonus events, which
 * DestroySelf later detaches. Each click goes through OnClick. Depending on harvest mode and the
 * current GardenMode, it opens plant selection, collects ready income, sows pcmValue seeds or
 * takes one plant image for harvesting. Holding the pointer in AddPlants mode repeats clicks from
 * Update with a shrinking delay. UpdatePCMValue sets pcmValue from the count mode, the plant
 * thresholds and what Payer can afford, and labels, bars, the ground sprite and DOTween animations
 * follow the slot state.
 */
using CyreLor.FARM;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    /// <summary>
    /// Элемент грядки
    /// </summary>
    public class ItemSlot : UIBase, IItemSlot, IUIItemRect, IUIItem, ISubscriber
    {
        /// <summary>
        /// Shows the slot's ready income formatted for the farm, and is emptied when no income is
        /// ready or the slot is cleared.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI incomeLabel;

        /// <summary>
        /// Shows the seed count, or "+pcmValue" during the 3 to 4 second window of the max-mode
        /// display cycle.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI countLabel;

        /// <summary>
        /// Shows the cost of adding pcmValue seeds, as given by AddSeedsPrice.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI priceLabel;

        /// <summary>
        /// Shows the price of a single seed while the slot is Disabled or Enabled, that is, still
        /// empty.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI startPriceLabel;

        /// <summary>
        /// Filled as 0 when progress is 0, otherwise as 0.1 + 0.9 × progress, so a started cycle
        /// shows at least 10%; progress 0.5 gives 0.55.
        /// </summary>
        [SerializeField]
        private Image incomeProgressBar;

        /// <summary>
        /// Shown only while the income bar has a non-zero fill and the income interval is longer
        /// than 0.3 seconds.
        /// </summary>
        [SerializeField]
        private Image incomeProgressBarBgr;

        /// <summary>
        /// Fill shows how far the seed count has moved between the two nearest modifier thresholds
        /// returned by GetClosestModCount.
        /// </summary>
        [SerializeField]
        private Image bar;

        /// <summary>
        /// Sprite and position are set by ToggleGroundSprite from the fill state, plant type, plant
        /// level and mode.
        /// </summary>
        [SerializeField]
        private Image ground;

        /// <summary>
        /// Reused by SpawnBox for each box flight instead of being cloned.
        /// </summary>
        [SerializeField]
        private Image box;

        /// <summary>
        /// Popup coin icon. Its resting Y is captured in Init, and LaunchIconAnimation only starts
        /// while it is inactive.
        /// </summary>
        [SerializeField]
        private Image coin;

        [SerializeField]
        private Image expIcon;

        [SerializeField]
        private Image plantIcon;

        /// <summary>
        /// normalGO, plantGO and emptyGO are the three state views, and ToggleVisualState leaves
        /// exactly one of them active for every handled state.
        /// </summary>
        [SerializeField]
        private GameObject normalGO;

        [SerializeField]
        private GameObject plantGO;

        [SerializeField]
        private GameObject emptyGO;

        /// <summary>
        /// Template for harvest clones. PlantImages assigns its sprite, so clones made later in
        /// CollectAnimation carry the current plant icon.
        /// </summary>
        [SerializeField]
        private Image plantImagePrefab;

        /// <summary>
        /// Template shadow whose sprite and alpha are set in PlantImages.
        /// </summary>
        [SerializeField]
        private Image shadowImagePrefab;

        [SerializeField]
        private RectTransform plantsParent;

        [SerializeField]
        private RectTransform plantRect;

        /// <summary>
        /// Parent under which Clone-type harvest copies are spawned.
        /// </summary>
        [SerializeField]
        private RectTransform harvestParent;

        /// <summary>
        /// plantGOBgr, plantGOPriceBgr and plantGOIcon are tinted grey (0.6) while the slot is
        /// PlantOff and white while PlantOn.
        /// </summary>
        [SerializeField]
        private Image plantGOBgr;

        [SerializeField]
        private Image plantGOPriceBgr;

        [SerializeField]
        private Image plantGOIcon;

        /// <summary>
        /// holdModeMax is the first repeat delay. After each repeat, the delay moves holdModeSpeed
        /// of the remaining gap toward holdModeMin. With the defaults, 0.5 becomes 0.5 − 0.4 × 0.6
        /// = 0.26, then 0.26 − 0.16 × 0.6 = 0.164, and keeps approaching 0.1.
        /// </summary>
        [SerializeField]
        private float holdModeMax = 0.5f,
            holdModeMin = 0.1f, 
            holdModeSpeed = 0.6f;

        /// <summary>
        /// Countdown for hold repeats, with a current value and a Max. Update decrements it, and a
        /// click fires when it reaches zero.
        /// </summary>
        [SerializeField]
        private Clamper holdModeValue = new Clamper(0f, 0.5f, 0.5f);

        /// <summary>
        /// Set only in AddPlants mode by pointer down or enter, and cleared on pointer up or exit.
        /// While it is set, OnClick skips the click-interval throttle.
        /// </summary>
        private bool holdMode;

        /// <summary>
        /// Интервал между кликами для вспашки
        /// </summary>
        private double currentIntervalBetweenClicks;

        /// <summary>
        /// Minimum seconds between clicks that are not hold repeats: 0.1 normally and 0.24 after
        /// ToHarvest.
        /// </summary>
        [SerializeField]
        private double intervalBetweenClicks = 0.1f;

        /// <summary>
        /// Id of the running coin bounce sequence. A new launch kills the old sequence first, and
        /// the string is empty before the first launch.
        /// </summary>
        private string coinAnimationID = "";

        /// <summary>
        /// Аниматор элемента, хранит игровые объекты растения
        /// </summary>
        [SerializeField]
        private SlotAnimations animations;

        /// <summary>
        /// Sound ids passed to Sounds.Play for cart harvest, milestones (played by Shake), adding
        /// plants and the first plant.
        /// </summary>
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundCartHarvest = -1,
            soundMilestone = -1,
            soundAddPlants = -1,
            soundFirstPlant = -1;

        /// <summary>
        /// Resting Y of the coin, truncated to int. Every bounce starts from and returns to this
        /// value.
        /// </summary>
        private int coinYPosition;

        /// <summary>
        /// Selects how UpdatePCMValue sizes a sowing batch.
        /// </summary>
        private PlantCountMode pcmMode;

        /// <summary>
        /// Number of seeds one AddPlants click buys. It is also passed to ToggleProperState and the
        /// price labels.
        /// </summary>
        private long pcmValue = 1;

        /// <summary>
        /// Включен ли режим сбора? Нужен для выделения урожая
        /// </summary>
        private bool harvestMode;

        /// <summary>
        /// Сколько кликов до сбора последнего раздувающегося урожая
        /// </summary>
        private int harvestModeValue = 10;

        /// <summary>
        /// Таймер для режима отображения перехода на максимальное количество
        /// </summary>
        private double pcmMaxTime;

        /// <summary>
        /// Был ли проигран звук достижения
        /// </summary>
        private bool milestoneSound;

        /// <summary>
        /// Plants currently mid-jump in JumpRandom. They are excluded from picks so a jump is not
        /// restarted, and each is removed when its fall tween completes.
        /// </summary>
        private List<PlantPair> animatingPairs = new List<PlantPair>();

        /// <summary>
        /// Kept in a field so DestroySelf can remove the same delegate instance that Initialize
        /// added, which an inline lambda would not allow.
        /// </summary>
        private Action bonusSunHandler;

        /// <summary>
        /// Дата игрока ресурс опыт
        /// </summary>
        private DataResource Exp
        {
            get
            {
                // Looked up once on first access and cached. Farm and Gold follow the same lazy
                // pattern.
                if (exp == null)
                {
                    exp = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.experience");
                }

                return exp;
            }
        }
        private DataResource exp;

        /// <summary>
        /// Дата игрока данные о фермах->к элементу грядки относится локация
        /// </summary>
        private DataFarm Farm
        {
            get
            {
                if (farm == null)
                {
                    farm = ExtensionsBase.GetDatas<DataFarm>(ReferenceType.Farm);
                }

                return farm;
            }
        }
        private DataFarm farm;

        /// <summary>
        /// Дата игрока ресурс золото
        /// </summary>
        private DataResource Gold
        {
            get
            {
                if (gold == null)
                {
                    gold = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.gold");
                }

                return gold;
            }
        }
        private DataResource gold;
        #region Properties

        /// <summary>
        /// Данные растения
        /// </summary>
        public DataPlant DataPlant => DataSlot.DataPlant;

        /// <summary>
        /// Данные фермы
        /// </summary>
        public DataSlotFarm DataSlot => dataSlot;
        /// <summary>
        /// Starts in Income, so clicks collect income until ChangeMode switches it.
        /// </summary>
        private GardenMode mode = GardenMode.Income;
        /// <summary>
        /// Assigned in Initialize. Nearly every member dereferences it, so they need Initialize to
        /// have run; OnEnable and DestroySelf check for null.
        /// </summary>
        private DataSlotFarm dataSlot;

        /// <summary>
        /// Идентификатор грядки
        /// </summary>
        public int ID { get => id; set => id = value; }
        private int id;

        /// <summary>
        /// Тип элемента ui
        /// </summary>
        public UIItemType ItemType => UIItemType.ItemPlant;

        /// <summary>
        /// Трансформ элемента
        /// </summary>
        public RectTransform Rect
        {
            get
            {
                // Cached on first use so GetComponent runs once.
                if (rect == null)
                {
                    rect = GetComponent<RectTransform>();
                }

                return rect;
            }
        }
        private RectTransform rect;

        /// <summary>
        /// Описание элемента
        /// </summary>
        public string Description { get => ""; set { } }
        #endregion

        /// <summary>
        /// Срабатывает при добавлении первого растения
        /// </summary>
        private void OnPlantAdded()
        {
            // Runs when the slot receives its first plant. The ground switches from the empty
            // sprite to a bed or pond, then plant sprites and fences are built and the labels
            // refresh.
            ToggleGroundSprite();
            Sounds.Play(soundFirstPlant);
            PlantImages();
            UpdateUI();
        }

        /// <summary>
        /// Задает начальное значение coinYPosition
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // Read here, before any animation moves the coin, because LaunchIconAnimation resets
            // the coin to this height on every launch.
            coinYPosition = (int)coin.rectTransform.anchoredPosition.y;
        }

        /// <summary>
        /// Этот интерфейс позволяет получить данные из инвентаря как не конкретного типа, а array
        /// </summary>
        /// <param name="parameters">Ожидается, что первыми будут данные грядки</param>
        public void Initialize(object[] parameters)
        {
            // Registers for Reaction messages such as NextSeason and ToHarvest, and DestroySelf
            // unregisters it.
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            // Expects the DataSlotFarm at index 0 of the parameters.
            dataSlot = parameters.Get<DataSlotFarm>(0);

            // Each handler added from here through the sun bonus is removed by DestroySelf. The
            // Delegate.Combine form adds the handler the same way += would.
            DataSlot.OnStateChange += ToggleVisualState;
            DataSlot.OnPlantAdded = (Action)Delegate.Combine(DataSlot.OnPlantAdded, new Action(OnPlantAdded));
            DataSlot.OnSeedsAdded = (Action)Delegate.Combine(DataSlot.OnSeedsAdded, new Action(OnSeedsAdded));
            DataSlot.OnIncomeIncreased = (Action)Delegate.Combine(DataSlot.OnIncomeIncreased, new Action(OnIncomeIncreased));
            DataSlot.OnLocalIntervalModChanged = (Action)Delegate.Combine(DataSlot.OnLocalIntervalModChanged, new Action(Shake));
            DataSlot.OnLocalProfitsModChanged = (Action)Delegate.Combine(DataSlot.OnLocalProfitsModChanged, new Action(Shake));
            DataSlot.OnClear = (Action)Delegate.Combine(DataSlot.OnClear, new Action(OnClear));

            DataResource gold = Gold;
            gold.OnChangedItem = (Action)Delegate.Combine(gold.OnChangedItem, new Action(OnGoldChanged));
            // Re-evaluates the slot state for the current payer and a batch of 1, which is
            // pcmValue's initial value, before the plant-dependent setup below.
            DataSlot.ToggleProperState(Payer, pcmValue);

            DataTimeBonus bonusSun = Farm.BonusSun;
            // A change in the sun bonus re-evaluates the slot state with the current batch size.
            bonusSunHandler = () =>
            {
                DataSlot.ToggleProperState(Payer, pcmValue);
            };
            bonusSun.OnChangedItem = (Action)Delegate.Combine(bonusSun.OnChangedItem, bonusSunHandler);

            // An empty slot stops here, with no progress bar, level-up hook, coin or plant images
            // until OnPlantAdded fires.
            if (DataPlant == null)
            {
                return;
            }

            incomeProgressBar.fillAmount =
                DataSlot.IncomeProgressPercent == 0 ? 0 :
                0.1f + 0.9f * (float)DataSlot.IncomeProgressPercent;
            incomeProgressBarBgr.gameObject.SetActive(incomeProgressBar.fillAmount > 0);

            DataPlant plant = this.DataPlant;
            // A level-up changes the bed sprite, because ToggleGroundSprite uses bed_ followed by
            // the level capped at 4.
            plant.OnLevelUp = (Action)Delegate.Combine(plant.OnLevelUp, new Action(ToggleGroundSprite));

            // Income that was already ready when the slot is built shows the coin popup
            // immediately.
            if (DataSlot.IncomeReady > 0)
            {
                LaunchIconAnimation();
            }

            UpdateUI();
            var pair = DataSlot.GetClosestModCount();
            // Example: thresholds Key 10 and Value 25 with 16 seeds give (16 − 10) / (25 − 10) =
            // 0.4.
            bar.fillAmount = (float)(DataSlot.SeedsCount - pair.Key) / (float)(pair.Value - pair.Key);
            PlantImages();
        }

        /// <summary>
        /// Переключение спрайта земли на занятый или пустой
        /// </summary>
        private void ToggleGroundSprite()
        {
            // An empty slot uses slot_locked in AddPlants mode, and otherwise uses slot_unlocked
            // only when Enabled. A filled slot uses "pound" for water plants, or bed_ plus the
            // level capped at 4, so level 6 gives bed_4.
            string path = "UI/Icons/Bg/image_";
            if (!DataSlot.IsFilled)
            {
                if (mode == GardenMode.AddPlants)
                {
                    path += "slot_locked";
                }
                else
                {
                    path += DataSlot.State == SlotState.Enabled ? "slot_unlocked" : "slot_locked";
                }
            }
            else
            {
                // The ground of a filled slot is hidden in AddPlants mode and shown otherwise. An
                // empty slot keeps its current active state.
                ground.gameObject.SetActive(!(mode == GardenMode.AddPlants));
                path += DataPlant.Reference.Water ? "pound" : "bed_" + Mathf.Min(4, DataPlant.Level);
            }

            ground.sprite = null;
            ground.sprite = ResourcesLoader.Load<Sprite>(path);
            // Water plants place the ground at Y 15 and everything else at Y −6.
            ground.rectTransform.anchoredPosition = new Vector2(-4f, DataSlot.IsFilled && DataPlant.Reference.Water ? 15 : -6);
        }

        /// <summary>
        /// Переключает флаг движения экрана и вешает звук, который будет проигрываться 
        /// при добавлении новых растений. Нужен для того, чтобы не напрягать игрока при
        /// одновременном открытии многих грядок
        /// </summary>
        private void Shake()
        {
            // The flag makes the next successful sow in OnClick skip the add-plants sound, because
            // the milestone sound has just played. OnClick clears the flag after that sow.
            milestoneSound = true;
            Sounds.Play(soundMilestone);
        }

        /// <summary>
        /// На изменение золота обновит pcm
        /// </summary>
        private void OnGoldChanged()
        {
            // The batch size is recomputed on every gold change, because PCM_Max limits it to what
            // Payer can afford.
            UpdatePCMValue();
        }

        /// <summary>
        /// Пересчитывает полоску
        /// </summary>
        private void OnSeedsAdded()
        {
            // Uses the same formula as Initialize, so the bar moves within the current threshold
            // band after seeds are added.
            var pair = DataSlot.GetClosestModCount();
            bar.fillAmount = (float)(DataSlot.SeedsCount - pair.Key) / (float)(pair.Value - pair.Key);
        }

        /// <summary>
        /// Добавляет на полоску иконки растений, задает иконки эмблемам, спрайт кирпичику-
        /// иконку растения-основы
        /// </summary>
        private void PlantImages()
        {
            // The shadow sprite path replaces every occurrence of "icon" in the icon path with
            // "shadow". Shadow alpha is 0.2 for water plants and 0.6 otherwise.
            var sprite = ResourcesLoader.Load<Sprite>(DataPlant.Reference.Icon);
            plantIcon.overrideSprite = sprite;
            plantImagePrefab.sprite = sprite;
            shadowImagePrefab.sprite = ResourcesLoader.Load<Sprite>(DataPlant.Reference.Icon.Replace("icon", "shadow"));
            shadowImagePrefab.color = shadowImagePrefab.color.SetAlpha(DataPlant.Reference.Water ? 0.2f : 0.6f);

            animations.PlantImages(DataPlant);
            animations.PlantFences(DataPlant);
        }

        /// <summary>
        /// Убирает со сцены все игровые объекты растений
        /// </summary>
        private void ClearPlantsImages()
        {
            // Destroys the plant objects from the end backward, then empties the list so later
            // harvest and jump picks find nothing.
            for (int i = animations.Items.Count - 1; i >= 0; i--)
                Destroy(animations.Items[i].gameObject);

            animations.Items.Clear();
        }

        /// <summary>
        /// Анимирует в зависимости от типа анимации игровые объекты растений
        /// </summary>
        private void CollectAnimation()
        {
            // Any plant whose icon path contains "animal" uses JumpRandom, whatever HarvestType
            // its reference sets.
            var type = DataPlant.Reference.HarvestType;
            if (DataPlant.Reference.Icon.Contains("animal"))
                type = HarvestType.JumpRandom;

            switch (type)
            {
                // Spawns a scaled copy of the plant that spins, drifts sideways, rises and falls
                // while fading, and is destroyed at the end. Every tween uses time scale 0.33
                // under the sun bonus, so it runs about three times slower.
                case HarvestType.Clone:

                    Image image = Instantiate(plantImagePrefab, harvestParent);
                    RectTransform rect = image.rectTransform;
                    rect.pivot = new Vector2(0.5f, 0.5f);
                    rect.localScale = new Vector3(0.8f * (float)DataPlant.Reference.SeedsScale, 0.8f * (float)DataPlant.Reference.SeedsScale, 1f);
                    rect.anchoredPosition += new Vector2(0, 100);
                    image.transform.SetAsLastSibling();
                    image.gameObject.SetActive(true);
                    var e = rect.DORotate(new Vector3(0, 0, (ExtensionMethods._50x50() ? -1 : 1) * (60 + 120.GetRnd())), 0.8f, RotateMode.Fast).SetEase(Ease.Linear).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                    // The sign is random, an extra 100 is added half the time, and 200.GetRnd() is
                    // added on top.
                    var side = (ExtensionMethods._50x50() ? -1 : 1) * ((ExtensionMethods._50x50() ? 100 : 0) + 200.GetRnd());
                    e = rect.DOLocalMoveX(side, 0.8f).SetEase(Ease.Linear).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                    e = rect.DOLocalMoveY(300 + 100.GetRnd(), 0.4f).SetEase(Ease.OutSine).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                    e = DOTween.To(() => image.color, z => image.color = z, image.color.SetAlpha(0), 0.2f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.OutSine).SetDelay(0.5f);
                    // The fall starts at 0.4 s, after the 0.4 s rise, and ends at 0.8 s together
                    // with the X move and the rotation. The fade runs from 0.5 s to 0.7 s, so only
                    // this last tween triggers destruction.
                    e = rect.DOLocalMoveY(100.GetRnd(true), 0.4f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.InSine).SetDelay(0.4f);
                    e.OnComplete(() =>
                    {
                        Destroy(image.gameObject);
                    });
                    break;


                // Bounces one random plant that is not already jumping. It goes up by 80 plus a
                // random amount and comes back over 0.4 s, while its shadow dims to 0.1 alpha and
                // grows 1.5× before both are restored. If every plant is already jumping, nothing
                // happens.
                case HarvestType.JumpRandom:

                    List<PlantPair> available = new List<PlantPair>();
                    available.AddRange(animations.Items);
                    for (int i = 0; i < animatingPairs.Count; i++)
                    {
                        available.Remove(animatingPairs[i]);
                    }

                    if (available.Count > 0)
                    {
                        var pair = available.GetAtRandom();
                        var startY = pair.plant.rectTransform.anchoredPosition.y;
                        e = pair.plant.rectTransform.DOLocalMoveY(pair.plant.rectTransform.anchoredPosition.y + 80f + 50.GetRnd(), 0.2f).SetEase(Ease.OutSine).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                        e = pair.plant.rectTransform.DOLocalMoveY(startY, 0.2f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.InSine).SetDelay(0.2f);
                        e.OnComplete(() =>
                        {
                            animatingPairs.Remove(pair);
                        });

                        var startA = pair.shadow.color.a;
                        e = DOTween.To(() => pair.shadow.color, xx => pair.shadow.color = xx, pair.shadow.color.SetAlpha(0.1f), 0.1f).SetEase(Ease.OutSine).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                        e = DOTween.To(() => pair.shadow.color, xx => pair.shadow.color = xx, pair.shadow.color.SetAlpha(startA), 0.1f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.InSine).SetDelay(0.3f);

                        var startS = pair.shadow.rectTransform.localScale;
                        e = pair.shadow.rectTransform.DOScale(new Vector3(1.5f * startS.x, 1.5f * startS.y, 1f), 0.2f).SetEase(Ease.OutSine).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
                        e = pair.shadow.rectTransform.DOScale(startS, 0.2f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.InSine).SetDelay(0.2f);

                        // The pair is registered after its tweens are created and leaves the list
                        // in the fall tween's OnComplete.
                        animatingPairs.Add(pair);
                    }

                    break;
            }
        }

        /// <summary>
        /// Сопровождающий звук и анимация сбора при сборе урожая
        /// </summary>
        private void HarvestAnimation()
        {
            // Takes a random plant out of animations.Items and hands it to the HarvestAnimation
            // message. Each call therefore leaves one fewer plant for OnClick's harvest check.
            Sounds.Play(soundCartHarvest);
            var pair = animations.Items.GetAtRandom();
            animations.Items.Remove(pair);
            ExtensionsBase.Reaction(StaticType.UI, Message.HarvestAnimation, pair);
        }

        /// <summary>
        /// Производит перерасчет дохода и анимирует прогресс, если интервал дохода больше 0.3 секунды
        /// </summary>
        private void Update()
        {
            // Skips work outside play mode.
            if (!Application.isPlaying)
                return;

            // The click timer advances even for an empty slot, so the first click after planting
            // is not throttled.
            currentIntervalBetweenClicks += Time.deltaTime;
            if (DataPlant == null)
            {
                return;
            }
            // In PCM_Max the count label cycles: the seed count for 3 seconds, "+pcmValue" while
            // the timer is between 3 and 4, then back to the count when the timer resets at 4.
            // UpdateUI runs every frame inside the window.
            if (pcmMode == PlantCountMode.PCM_Max)
            {
                pcmMaxTime += Time.deltaTime;
                if (pcmMaxTime > 4)
                {
                    pcmMaxTime = 0;
                    UpdateUI();
                }
                else
                    if (pcmMaxTime > 3)
                {
                    UpdateUI();
                }
            }

            // Income is recomputed every frame before the bar reads IncomeProgressPercent.
            DataSlot.UpdateIncome();
            // For income intervals of 0.3 s or less, the progress bar background is hidden instead
            // of being updated.
            if (DataSlot.IncomeInterval > 0.3f)
            {
                incomeProgressBar.fillAmount =
                    DataSlot.IncomeProgressPercent == 0 ? 0 :
                    0.1f + 0.9f * (float)DataSlot.IncomeProgressPercent;
                incomeProgressBarBgr.gameObject.SetActive(incomeProgressBar.fillAmount > 0);
            }
            else
            {
                incomeProgressBarBgr.gameObject.SetActive(false);
            }
            // When the countdown reaches zero it fires a click, shortens the next delay toward
            // holdModeMin and restarts the countdown from the new Max.
            if (holdMode)
            {
                holdModeValue -= Time.deltaTime;
                if (holdModeValue <= 0)
                {
                    OnClick();
                    holdModeValue.Max = Mathf.Max(holdModeMin, holdModeValue.Max - (holdModeValue.Max - holdModeMin) * holdModeSpeed);
                    holdModeValue.current = holdModeValue.Max;
                }
            }
        }

        private void OnEnable()
        {
            // Refreshes income and labels after reactivation. The guard covers enabling before
            // Initialize and empty slots.
            if (DataSlot != null && DataSlot.DataPlant != null)
            {
                DataSlot.UpdateIncome();
                UpdateUI();
            }
        }

        #region Action callbacks
        public void OnPointerEnter()
        {
            // Handles dragging onto a filled slot with the button already held: AddPlants mode
            // starts hold repeats. The click fires when a mouse is present, or on touch when the
            // press did not begin this frame. Empty slots ignore drag-ins.
            if (DataSlot.IsFilled && Input.GetMouseButton(0))
            {
                if (mode == GardenMode.AddPlants)
                {
                    holdMode = true;
                }

                if (Input.mousePresent || !Input.GetMouseButtonDown(0))
                {
                    OnClick();
                }
            }
        }

        public void OnPointerDown()
        {
            // The first click runs before holdMode is set, so it is subject to the normal click
            // interval, and later repeats bypass it.
            OnClick();
            if (mode == GardenMode.AddPlants)
            {
                holdMode = true;
            }
        }

        /// <summary>
        /// Для отключения холд мода
        /// </summary>
        public void OnPointerUp()
        {
            ResetHoldMode();
        }

        public void OnPointerExit()
        {
            ResetHoldMode();
        }

        /// <summary>
        /// Сброс холд мода к базовым значениям
        /// </summary>
        private void ResetHoldMode()
        {
            // Restores the initial repeat delay, so the next hold starts slow again.
            holdMode = false;
            holdModeValue.Max = holdModeMax;
            holdModeValue.current = holdModeValue.Max;
        }

        /// <summary>
        /// Пересчитывает доход при увеличении
        /// </summary>
        private void OnIncomeIncreased()
        {
            // Shows the coin popup and refreshes the income label whenever the slot's ready income
            // grows.
            LaunchIconAnimation();
            UpdateUI();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Анимация всплывающей иконки монет или кристалла
        /// </summary>
        private void LaunchIconAnimation()
        {
            // Starts only while the coin is hidden. It stays visible afterwards until OnClear, so
            // repeated income increases do not restart the bounce.
            if (!coin.gameObject.activeSelf)
            {
                if (!string.IsNullOrEmpty(coinAnimationID))
                    DOTween.Kill(coinAnimationID);

                coin.rectTransform.anchoredPosition = new Vector2(coin.rectTransform.anchoredPosition.x, coinYPosition);
                coin.gameObject.SetActive(true);
                // The coin rises 20 units over 0.2 s, then drops back over 0.2 s with a bounce
                // ease, and the sequence ends with a 1 s interval.
                var e = coin.rectTransform.DOLocalMoveY(coinYPosition + 20, 0.2f).SetEase(Ease.OutQuart);
                var d = coin.rectTransform.DOLocalMoveY(coinYPosition, 0.2f).SetEase(Ease.OutBounce);
                coinAnimationID = DOTween.CreateSequence(new List<string> { e, d }, -1);
                DOTween.AppendInterval(coinAnimationID, 1);
            }
        }
        
        public void SpawnExp()
        {
            // Adds 25 experience and sends ExpCollected with the icon and this slot.
            Exp.Increment(25);
            ExtensionsBase.Reaction(StaticType.UI, Message.ExpCollected, expIcon, this);
        }

        /// <summary>
        /// Анимация коробки во время сбора
        /// </summary>
        public void SpawnBox()
        {
            // Resets the shared box to the origin at full opacity, then arcs it sideways, up and
            // down. After a 2.4 s delay it fades to zero alpha, and it stays active but invisible.
            RectTransform rect= box.rectTransform;
            rect.anchoredPosition = Vector3.zero;
            box.color = Color.white.SetAlpha(1f);
            box.gameObject.SetActive(true);
            var side = (ExtensionMethods._50x50() ? -1 : 1) * ((ExtensionMethods._50x50() ? 100 : 0) + 50.GetRnd());
            var e = rect.DOLocalMoveX(side, 0.4f).SetEase(Ease.Linear).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
            e = rect.DOLocalMoveY(100 + 100.GetRnd(), 0.2f).SetEase(Ease.OutSine).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f);
            e = rect.DOLocalMoveY(100.GetRnd(true), 0.2f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.InSine).SetDelay(0.2f);
            e = DOTween.To(() => box.color, z => box.color = z, box.color.SetAlpha(0), 0.1f).SetTimeScale(Farm.IsBonusSunActive ? 0.33f : 1f).SetEase(Ease.OutSine).SetDelay(2.4f);
        }
        #endregion

        #region Event
        public void Move(int index)
        {
        }

        private void ToggleVisualState()
        {
            // Disabled and Enabled show the empty view with the price of one seed. Normal shows
            // the normal view. PlantOff and PlantOn show the plant view, dimming labels to 0.3
            // alpha and images to 0.6 grey when Off. The ground sprite is refreshed for every
            // state because it depends on Enabled.
            switch (this.DataSlot.State)
            {
                case SlotState.Disabled:
                case SlotState.Enabled:
                    normalGO.SetActive(false);
                    plantGO.SetActive(false);
                    emptyGO.SetActive(true);
                    startPriceLabel.SetText(DataSlot.AddSeedsPrice(Payer, 1L).ToFormatNumberFarm());
                    break;
                case SlotState.Normal:
                    plantGO.SetActive(false);
                    emptyGO.SetActive(false);
                    normalGO.SetActive(true);
                    break;
                case SlotState.PlantOff:
                case SlotState.PlantOn:
                    normalGO.SetActive(false);
                    emptyGO.SetActive(false);
                    plantGO.SetActive(true);
                    countLabel.alpha = DataSlot.State == SlotState.PlantOn ? 1 : 0.3f;
                    priceLabel.alpha = DataSlot.State == SlotState.PlantOn ? 1 : 0.3f;
                    plantGOPriceBgr.color = (DataSlot.State == SlotState.PlantOn ? Color.white : new Color(0.6f, 0.6f, 0.6f));
                    plantGOIcon.color = (DataSlot.State == SlotState.PlantOn ? Color.white : new Color(0.6f, 0.6f, 0.6f));
                    plantGOBgr.color = (DataSlot.State == SlotState.PlantOn ? Color.white : new Color(0.6f, 0.6f, 0.6f));
                    priceLabel.SetText(DataSlot.AddSeedsPrice(Payer, pcmValue).ToFormatNumberFarm());
                    break;
            }
            ToggleGroundSprite();
        }
        private void UpdateUI()
        {
            // The "+pcmValue" text appears only while pcmMaxTime is strictly between 3 and 4,
            // which happens only in PCM_Max because the timer advances nowhere else.
            countLabel.SetText((pcmMaxTime > 3 && pcmMaxTime < 4) ? "+" + pcmValue : DataSlot.SeedsCount.ToString());
            priceLabel.SetText(DataSlot.AddSeedsPrice(Payer, pcmValue).ToFormatNumberFarm());
            // Zero ready income shows as an empty label instead of 0.
            incomeLabel.SetText(dataSlot.IncomeReady == 0 ? "" : dataSlot.IncomeReady.ToFormatNumberFarm());
        }

        /// <summary>
        /// Процесс вспашки, посева или сбора урожая
        /// </summary>
        public void OnClick()
        {
            // Clicks that arrive sooner than intervalBetweenClicks are dropped, except hold
            // repeats. Every accepted click resets the timer and records a swipe on the farm.
            if (!holdMode)
            {
                if (currentIntervalBetweenClicks < intervalBetweenClicks)
                {
                    return;
                }
            }
            currentIntervalBetweenClicks = 0;
            Farm.AddSwipe();
            // Outside harvest mode, an empty slot only opens the PickPlant page, and only when it
            // is Enabled in Income mode. The method returns before the labels are refreshed.
            if (!DataSlot.IsFilled && !harvestMode)
            {
                var v = DataSlot.State;
                if (v == SlotState.Enabled && mode == GardenMode.Income)
                {
                    ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.PickPlant, DataSlot);
                }

                return;
            }

            if (harvestMode)
            {
                // In harvest mode each click removes one plant. The last argument of SlotHarvested
                // is true once the final plant has been taken, and clicks on an emptied slot do
                // nothing.
                if (animations.Items.Count == 0)
                {
                    return;
                }

                HarvestAnimation();
                ExtensionsBase.Reaction(StaticType.UI, Message.SlotHarvested, DataSlot.Reference.Group, this, animations.Items.Count == 0);
                return;
            }

            switch (mode)
            {
                case GardenMode.Income:
                    // Sound, animation and the IncomeCollected message need both ready income and
                    // a positive collected amount.
                    if (DataSlot.IncomeReady > 0 && DataSlot.CollectReadyIncome() > 0)
                    {
                        Sounds.Play(DataSlot.DataPlant.Reference.SoundHarvest);
                        CollectAnimation();
                        ExtensionsBase.Reaction(StaticType.UI, Message.IncomeCollected, coin, this);
                    }
                    break;
                case GardenMode.AddPlants:
                    // Sows only when Payer can afford pcmValue seeds, then recomputes pcmValue
                    // because the seed count and gold have changed.
                    if (DataSlot.Reference.Price.Check(Payer, pcmValue))
                    {
                        DataSlot.AddSeeds(pcmValue, Payer);
                        UpdatePCMValue(); 
                        DataSlot.ToggleProperState(Payer, pcmValue);
                        // After a milestone, Shake has already played its sound, so the add-plants
                        // sound is skipped once.
                        if (!milestoneSound)
                            Sounds.Play(soundAddPlants);
                        milestoneSound = false;
                    }
                    break;
            }

            UpdateUI();
        }

        /// <summary>
        /// Смена режима сбора или пахания в зависимости от параметра
        /// </summary>
        /// <param name="mode">
        /// <list type="Income">Сбор</list>
        /// <list type="AddPlants">Пахать</list>
        /// </param>
        public void ChangeMode(GardenMode mode)
        {
            this.mode = mode;

            // In PCM_Max the batch is recomputed before the slot data receives the new mode and
            // its state is re-evaluated.
            if (pcmMode == PlantCountMode.PCM_Max)
            {
                UpdatePCMValue();
            }

            DataSlot.ChangeMode(mode);
            DataSlot.ToggleProperState(Payer, pcmValue);
        }

        /// <summary>
        /// Режим количества растений для одновременного посева
        /// </summary>
        /// <param name="mode"></param>
        public void ChangePCMMode(PlantCountMode mode)
        {
            // The mode is stored even for an empty slot and takes effect through later
            // UpdatePCMValue calls. Resetting pcmMaxTime restarts the display cycle from the seed
            // count.
            this.pcmMode = mode;

            if (DataPlant == null)
            {
                return;
            }
            pcmMaxTime = 0;
            UpdatePCMValue();
            DataSlot.ToggleProperState(Payer, pcmValue);
        }

        /// <summary>
        /// Устанавливает количество растений для посева в зависимости от режима посевов
        /// </summary>
        private void UpdatePCMValue()
        {
            // PCM_1 gives 1. PCM_10 tops up to the next multiple of ten: 23 seeds give 7 and 30
            // seeds give 10. PCM_Max concatenates the interval thresholds and then the profit
            // thresholds, and the first entry above the seed count sets the gap, so thresholds
            // [10, 25] with 16 seeds give 9.
            switch (pcmMode)
            {
                case PlantCountMode.PCM_1:
                    pcmValue = 1;
                    break;
                case PlantCountMode.PCM_10:
                    pcmValue = 10 - DataSlot.SeedsCount % 10;
                    break;
                case PlantCountMode.PCM_Max:

                    List<int> intervals = new List<int>();
                    intervals.AddRange(ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).plantCountIntervalsMods);
                    intervals.AddRange(ExtensionsBase.GetRefs<ReferencePlants>(ReferenceType.Plants).plantCountProfitMods);

                    for (int i = 0; i < intervals.Count; i++)
                    {
                        if (DataSlot.SeedsCount < intervals[i])
                        {
                            pcmValue = intervals[i] - DataSlot.SeedsCount;
                            break;
                        }
                    }

                    // If the gap is unaffordable, the batch drops to the most Payer can buy. The
                    // result is then raised to at least 1.
                    if (!DataSlot.Reference.Price.Check(Payer, pcmValue))
                    {
                        pcmValue = DataSlot.Reference.Price.GetMaximumCount(Payer);
                    }

                    pcmValue = (long)Mathf.Max(1, pcmValue);
                    break;
            }

            // Re-evaluates the state and labels with the new batch size.
            DataSlot.ToggleProperState(Payer, pcmValue);

            UpdateUI();
        }
        private void OnClear()
        {
            // Hides the coin, empties the income label, re-evaluates the state and destroys all
            // plant objects.
            coin.gameObject.SetActive(false);
            incomeLabel.SetText("");
            DataSlot.ToggleProperState(Payer, pcmValue);
            ClearPlantsImages();
        }
        public void DestroySelf()
        {
            // Reverses Initialize's subscriptions using the same method groups and the stored
            // bonusSunHandler instance, then destroys the slot's game object.
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            if (DataSlot != null)
            {
                DataSlot.OnStateChange -= ToggleVisualState;
                DataSlot.OnPlantAdded -= OnPlantAdded;
                DataSlot.OnSeedsAdded -= OnSeedsAdded;
                DataSlot.OnIncomeIncreased -= OnIncomeIncreased;
                DataSlot.OnLocalIntervalModChanged -= Shake;
                DataSlot.OnLocalProfitsModChanged -= Shake;
                DataSlot.OnClear -= OnClear;
                Gold.OnChangedItem -= OnGoldChanged;
                Farm.BonusSun.OnChangedItem -= bonusSunHandler;

                if (DataPlant != null)
                {
                    DataPlant.OnLevelUp -= ToggleGroundSprite;
                }
            }
            Destroy(gameObject);
        }
        public void Reaction(Message message, params object[] parameters)
        {
            // NextSeason restores normal play: it ends harvest mode, sets the click interval back
            // to 0.1, restores the coin, income label and bar scale, and resets harvestModeValue
            // to 10. ToHarvest enters harvest mode: it hides the empty view, slows clicks to 0.24
            // s and hides those widgets by scaling them to zero.
            switch (message)
            {
                case Message.NextSeason:
                    harvestMode = false;
                    intervalBetweenClicks = 0.1f;
                    coin.transform.localScale = Vector3.one;
                    incomeLabel.transform.localScale = Vector3.one;
                    incomeProgressBarBgr.transform.localScale = Vector3.one;
                    harvestModeValue = 10;
                    break;
                case Message.ToHarvest:
                    harvestMode = true;
                    emptyGO.SetActive(false);

                    intervalBetweenClicks = 0.24f;
                    harvestModeValue = 3 + 3.GetRnd();
                    coin.transform.localScale = Vector3.zero;
                    incomeLabel.transform.localScale = Vector3.zero;
                    incomeProgressBarBgr.transform.localScale = Vector3.zero;
                    break;
            }
        }
        #endregion
    }
}
