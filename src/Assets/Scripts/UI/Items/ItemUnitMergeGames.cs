/*
 * Draws one unit in a merge slot and handles drags onto other units. Dropping a unit of a
 * different level swaps the two. Dropping one of the same level empties its slot and, after a
 * short icon animation, turns this slot into the next unit. A Hidden unit shows a case that falls
 * in from above the screen; landing plays effects and, once the main tutorial is complete, starts
 * a 4.5 second timer that opens the case, which a click can also do. The item listens to the
 * controller's OnSetDraggable to light a highlighter for matching drags, and OnDestroy undoes
 * that.
 */
using CyreLor.ATTRIBUTES;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemUnitMergeGames : UIBase, IUIItem, IDraggableObject, IDroppableObject
    {
        [SerializeField] private Image caseImage;
        [SerializeField] private Image icon0;
        [SerializeField] private Image icon1;
        [SerializeField] private TextMeshProUGUI level;
        [SerializeField] private GameObject levelGameObject;
        [SerializeField] private Button mainButton;
        [SerializeField] private Button returnButton;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Image caseItege;
        [SerializeField] private Sprite caseUsual;
        [SerializeField] private Sprite caseShop;
        [SerializeField] private Sprite caseGold;
        [SerializeField] private Canvas canvas;
        [SerializeField] private RateUsHelperMergeGames rateUsHelper;
        [SerializeField] private Transform effectParent;
        /// <summary>
        /// Unit levels at which a merged unit whose OwnNumber is 1 also queues the VIP page,
        /// provided the VIP purchase count is zero.
        /// </summary>
        [SerializeField] private List<long> levelsOffer = new List<long>() { 10, 20, 28, 35, 40, 45 };
        /// <summary>
        /// Purchase id that DataVip looks up on first use.
        /// </summary>
        [SerializeField] private string dataVipId = "zalrarel.mergeship.purchases.vip";
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundMerge = 1;
        [SerializeField, EffectSelector] private int effectMerge = 1;
        [SerializeField, EffectSelector] private int effectMergeHighlighter = 13;
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundOpenCase = 5;
        [SerializeField, EffectSelector] private int effectOpenCase = 5;
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundLandingCase = 8;
        [SerializeField, EffectSelector] private int effectLandingCase = 8;
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundReturnUnit = 9;
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int soundPutUnitToWay = 2;

        private DataPurchase dataVip;
        public string Icon => DataSlot.DataUnit.Reference.IconSlot;
        public DataSlot DataSlot { get => dataSlot; }
        public string UnitId { get; private set; }
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemUnit;
        public DraggableObjectType Type => DraggableObjectType.Unit;

        private DataSlot dataSlot;
        /// <summary>
        /// Fetched on first access and cached; a null result is looked up again on the next access.
        /// </summary>
        protected DataPurchase DataVip
        {
            get
            {
                if (dataVip == null)
                    dataVip = GetData<DataPurchase>(ReferenceType.Purchases, dataVipId);
                return dataVip;
            }
        }
        /// <summary>
        /// Handle of the running NormalTimer, so a later landing can stop the previous one before
        /// starting another.
        /// </summary>
        private Coroutine timer;

        /// <summary>
        /// Last level written to the label, so the text is rewritten only when the level changes.
        /// </summary>
        private long currentLevel;
        private ParticleSystem highlighter;

        /// <summary>
        /// Set when the case lands; SetNormal does nothing before that, so clicks during the fall
        /// cannot open the case.
        /// </summary>
        private bool landed;

        public void DestroySelf() => Destroy(gameObject);

        /// <summary>
        /// Tweens are stopped so their callbacks, StartToNormal and OnMerge, do not fire after
        /// destruction. The controller and effects services are touched only when Exists reports
        /// them, to unsubscribe, end any drag of this item and pool the highlighter.
        /// </summary>
        private void OnDestroy()
        {
            rectTransform.StopAllTweens();
            icon0.transform.StopAllTweens();
            icon1.transform.StopAllTweens();
            caseImage.transform.StopAllTweens();
            if (StaticType.DragAndDropController.Exists())
            {
                var dragAndDropController = Instance<IDragAndDropController>(StaticType.DragAndDropController);
                dragAndDropController.OnSetDraggable -= OnSetDraggable;
                Instance<IDragAndDropController>(StaticType.DragAndDropController).EndDragObject(this);
            }
            if (StaticType.Effects.Exists())
                Instance<IEffects>(StaticType.Effects).PutIntoPool(effectMergeHighlighter, highlighter);
        }

        /// <summary>
        /// Both buttons route to OnReturnClick, which acts only while the slot is Busy. The merge
        /// highlighter is taken once from the effects service, placed under effectParent at local z
        /// -5 and kept inactive until a matching drag lights it.
        /// </summary>
        public void Initialize(object[] parameters)
        {
            dataSlot = parameters.Get<DataSlot>(0);
            returnButton.onClick.AddListener(OnReturnClick);
            mainButton.onClick.AddListener(OnReturnClick);
            name = "ItemUnitMergeGames";

            highlighter = Instance<IEffects>(StaticType.Effects).Play(effectMergeHighlighter, effectParent.position, Quaternion.identity).GetComponent<ParticleSystem>();
            highlighter.gameObject.SetActive(false);
            highlighter.transform.SetParent(effectParent, false);
            highlighter.transform.localPosition = new Vector3(0, 0, -5);
            UpdateInfo();
            var dragAndDropController = Instance<IDragAndDropController>(StaticType.DragAndDropController);
            dragAndDropController.OnSetDraggable += OnSetDraggable;
        }

        /// <summary>
        /// Only a unit in the Normal state reacts, and a null argument hides the highlighter.
        /// Otherwise it lights when another unit of the same level is dragged. Dragging a level 3
        /// unit lights every other Normal level 3 unit and hides it on the rest.
        /// </summary>
        private void OnSetDraggable(IDraggableObject draggableObject)
        {
            if (highlighter == null) return;
            if (DataSlot.State != UnitState.Normal) return;
            if (draggableObject == null)
            {
                highlighter.gameObject.SetActive(false);
                return;
            }
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                ItemUnitMergeGames draggableItemUnit = (ItemUnitMergeGames)draggableObject;
                // The dragged unit is skipped so it never highlights itself as a merge target.
                if (draggableItemUnit == this) return;
                var dragDataSlot = draggableItemUnit.DataSlot;
                highlighter.gameObject.SetActive(dragDataSlot.DataUnit.Reference.Level == DataSlot.DataUnit.Reference.Level);
                highlighter.Play();
            }
        }

        /// <summary>
        /// Marks the slot Busy, which UpdateInfo renders dimmed with a return button, then plays a
        /// sound and notifies the UI with PutUnitToWay.
        /// </summary>
        public void PutIntoWay()
        {
            DataSlot.SetState(UnitState.Busy);

            Instance<ISounds>(StaticType.Sounds).Play(soundPutUnitToWay);

            Reaction(StaticType.UI, Message.PutUnitToWay);
        }

        /// <summary>
        /// Syncs the visuals to the slot. Hidden shows only the case, with its sprite chosen by
        /// BoxType; other states show both icons. Busy dims the unit to 0.3 and shows the return
        /// button, and only Normal shows the level badge. Active flags are changed only when they
        /// differ from the wanted value.
        /// </summary>
        public void UpdateInfo()
        {
            UnitId = dataSlot.UnitId;
            var unit = dataSlot.DataUnit.Reference;
            if (currentLevel != unit.Level)
            {
                currentLevel = unit.Level;
                level.text = currentLevel.ToString();
            }

            var isHide = dataSlot.State == UnitState.Hidden;
            if (caseImage.gameObject.activeSelf != isHide) caseImage.gameObject.SetActive(isHide);
            var isUnhide = !isHide;
            if (icon0.gameObject.activeSelf != isUnhide) icon0.gameObject.SetActive(isUnhide);
            if (icon1.gameObject.activeSelf != isUnhide) icon1.gameObject.SetActive(isUnhide);
            switch (dataSlot.BoxType)
            {
                case UnitBoxType.Usual:
                    caseImage.sprite = caseUsual;
                    break;
                case UnitBoxType.Shop:
                    caseImage.sprite = caseShop;
                    break;
                case UnitBoxType.Gold:
                    caseImage.sprite = caseGold;
                    break;
            }
            // icon0 and icon1 share one sprite because a merge moves them apart and back as two
            // halves.
            var iconSprite = ResourcesLoader.Load<Sprite>(unit.IconSlot);
            if (iconSprite != null)
                icon0.sprite = icon1.sprite = iconSprite;

            canvasGroup.alpha = dataSlot.State == UnitState.Busy ? 0.3f : 1;

            var isButtonReturn = dataSlot.State == UnitState.Busy;
            if (returnButton.gameObject.activeSelf != isButtonReturn) returnButton.gameObject.SetActive(isButtonReturn);

            var isToNormal = dataSlot.State == UnitState.Normal;
            if (levelGameObject.activeSelf != isToNormal) levelGameObject.SetActive(isToNormal);

            //Если ячейка скрыта, то анимируем появление
            if (dataSlot.State == UnitState.Hidden)
                caseImage.transform.TweenPosition(StartToNormal, caseImage.transform.position + Vector3.up * Screen.height, Vector3.zero, 1);
        }

        /// <summary>
        /// Tween callback for the end of the case fall. It stops any earlier timer and records the
        /// landing. It starts the 4.5 second auto-open only when the main tutorial is complete;
        /// otherwise the case waits for a click.
        /// </summary>
        private void StartToNormal()
        {
            if (timer != null)
                StopCoroutine(timer);

            OnLanding();
            if (GetData<DataTutorial>(ReferenceType.Tutorials, "tutorials.main").IsCompleted)
                timer = StartCoroutine(NormalTimer());

        }

        private IEnumerator NormalTimer()
        {
            yield return new WaitForSeconds(4.5f);
            SetNormal();
        }

        /// <summary>
        /// Returns a Busy unit to Normal with a sound and a ReturnUnit message; in every other
        /// state the click does nothing.
        /// </summary>
        private void OnReturnClick()
        {
            if (dataSlot.State == UnitState.Busy)
            {
                Instance<ISounds>(StaticType.Sounds).Play(soundReturnUnit);
                dataSlot.SetState(UnitState.Normal);
                Reaction(StaticType.UI, Message.ReturnUnit);
            }
        }

        public void OnPointerClick(int mouseButton)
        {
            SetNormal();
        }

        /// <summary>
        /// Opens the case only after landing and only from Hidden. When the timer and a click both
        /// call it, the second call finds the state Normal and does nothing.
        /// </summary>
        private void SetNormal()
        {
            if (!landed) return;

            if (dataSlot.State == UnitState.Hidden)
            {
                dataSlot.SetState(UnitState.Normal);
                Instance<ISounds>(StaticType.Sounds).Play(soundOpenCase);
                Instance<IEffects>(StaticType.Effects).Play(effectOpenCase, rectTransform.position, Quaternion.identity);
                Reaction(StaticType.UI, Message.OpenBox);
            }
        }

        private void OnLanding()
        {
            landed = true;
            Reaction(StaticType.UI, Message.LandingBox);
            Instance<ISounds>(StaticType.Sounds).Play(soundLandingCase);
            Instance<IEffects>(StaticType.Effects).Play(effectLandingCase, rectTransform.position, Quaternion.identity);
        }

        public void OnPointerDown(int mouseButton)
        {
            Debug.Log(name + " on mouse click!");

        }

        public void OnPointerUp(int mouseButton)
        {
            Debug.Log(name + " OnPointerUp!");
        }

        /// <summary>
        /// Only Normal units can start a drag; Hidden and Busy ones stay put.
        /// </summary>
        public void OnStartDrag()
        {
            if (dataSlot.State != UnitState.Normal) return;
            OnStartDragObject();

        }

        public void OnPointerUnitUp()
        {
            Reaction(StaticType.UI, Message.DragUnitEnd);
        }

        /// <summary>
        /// DragUnitEnd is sent on every drag end. The alpha reset and EndDragObject happen only for
        /// a Normal unit.
        /// </summary>
        public void OnEndDrag()
        {
            OnPointerUnitUp();
            if (dataSlot.State != UnitState.Normal) return;
            canvasGroup.alpha = 1;
            Instance<IDragAndDropController>(StaticType.DragAndDropController).EndDragObject(this);
        }

        /// <summary>
        /// Only a Normal unit passes drops to the drag-and-drop controller.
        /// </summary>
        public void OnDrop()
        {
            if (dataSlot.State != UnitState.Normal) return;
            Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);
        }

        public void Move(int index)
        {
        }

        /// <summary>
        /// The dragged unit is dimmed to 0.5 until OnEndDrag or OnDropObject() restores full
        /// opacity.
        /// </summary>
        public void OnStartDragObject()
        {
            Reaction(StaticType.UI, Message.DragUnitStart);
            Instance<IDragAndDropController>(StaticType.DragAndDropController).StartDragObject(this);
            canvasGroup.alpha = 0.5f;
        }

        public void OnDropObject() => canvasGroup.alpha = 1f;

        /// <summary>
        /// Units of different levels swap: the dragged unit's reference id is saved before its slot
        /// receives this slot's unit, and then this slot takes the saved id. Units of the same
        /// level merge: the dragged slot is emptied at once, and OnMerge runs when icon0's tween
        /// ends. A unit with no NextUnit makes the drop do nothing.
        /// </summary>
        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (draggableObject.Type != DraggableObjectType.Unit) return;
            ItemUnitMergeGames draggableItemUnit = (ItemUnitMergeGames)draggableObject;
            var enteredDataUnit = draggableItemUnit.DataSlot.DataUnit;
            if (enteredDataUnit.Reference.Level != dataSlot.DataUnit.Reference.Level)
            {
                var enteredId = enteredDataUnit.ReferenceId;

                draggableItemUnit.DataSlot.SetUnit(DataSlot.UnitId, UnitAction.Moved);
                DataSlot.SetUnit(enteredId, UnitAction.Moved);
            }
            else
            {
                var nextUnit = enteredDataUnit.Reference.NextUnit;

                if (nextUnit != null)
                {
                    draggableItemUnit.DataSlot.SetUnit(null, UnitAction.Removed);

                    // A raised sorting order keeps the animating icons above neighbouring slots;
                    // OnMerge sets it back to 2.
                    canvas.sortingOrder = 3;

                    // The icons move apart by 0.75 of their width and back in PingPong mode over
                    // 0.15; a 100-wide icon moves 75 to each side.
                    icon0.transform.TweenPosition(() => { OnMerge(nextUnit, draggableItemUnit); }, icon0.transform.localPosition + new Vector3(-icon0.rectTransform.rect.size.x * 0.75f, 0, 0), 0.15f, TweenMode.PingPong);
                    icon1.transform.TweenPosition(null, icon1.transform.localPosition + new Vector3(icon1.rectTransform.rect.size.x * 0.75f, 0, 0), 0.15f, TweenMode.PingPong);
                }
            }
        }

        /// <summary>
        /// Writes the next unit into this slot and pays its create reward for every merge, then
        /// plays the merge effect, sound and MergeUnit message. The extra steps run only when the
        /// resulting unit's OwnNumber is 1. In that case it queues the NewResearch page, starts the
        /// rate-us helper from level 5 up, and queues the VIP page at a levelsOffer level when the
        /// VIP count is 0. For example, a level 10 result with VIP count 0 queues both pages.
        /// </summary>
        private void OnMerge(ReferenceUnit nextUnit, ItemUnitMergeGames draggableItemUnit)
        {
            canvas.sortingOrder = 2;
            dataSlot.SetUnit(nextUnit.Id, UnitAction.Merged);

            nextUnit.RewardOnCreate.Pay(Payer);

            if (dataSlot.DataUnit.OwnNumber == 1)
            {

                Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true,
                    Page.NewResearch, dataSlot.DataUnit.Reference);
                if (DataSlot.DataUnit.Reference.Level >= 5)
                    rateUsHelper.Init(Payer);
                if (levelsOffer.Contains(DataSlot.DataUnit.Reference.Level) && DataVip != null && DataVip.Count == 0)
                    Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage,false, Page.VIP);
                // The ship_unlock event carries the unit's reference id and level.
                Dictionary<string, object> analyticParams = new Dictionary<string, object>();
                string analyticTitle = "ship_unlock";
                analyticParams["ship_id"] = dataSlot.DataUnit.ReferenceId;
                analyticParams["ship_rank"] = dataSlot.DataUnit.Reference.Level;
                Instance<IAnalytics>(StaticType.Analytics).SendEvent(analyticTitle, analyticParams);
            }
            Instance<IEffects>(StaticType.Effects).Play(effectMerge, rectTransform.position, Quaternion.identity);

            Instance<ISounds>(StaticType.Sounds).Play(soundMerge);

            Reaction(StaticType.UI, Message.MergeUnit, rectTransform);

        }
    }
}
