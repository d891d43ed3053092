/*
 * Moves a unit icon around a looping track of waypoints, paying out earnings at cargo and exit
 * points, speeding up briefly when tapped, and taking units dropped onto it. Initialize must run
 * first: it reads the Way and DataSlot, places the item by the first waypoint, aims it at the
 * second, and creates particle and trail effects parented to it. After a short start delay, Update
 * steps the icon toward the current waypoint each frame and, on arrival, moves on to the next one,
 * wrapping to the start. A tap starts a scale tween whose end runs Slow, which raises the speed
 * multiplier k and then lowers it back to 1.
 */
using CyreLor.ATTRIBUTES;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemUnitSpawnMergeGames : UIBase, IUIItem, IDroppableObject
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI level;

        /// <summary>
        /// Scales the unit's own speed into UI units per second in Update.
        /// </summary>
        [SerializeField]
        private float speed = 100;


        [SerializeField, SoundMixerSelector(SoundMixer.UI)]
        private int soundGetEarningOnWay = 3;

        [SerializeField, SoundMixerSelector(SoundMixer.UI)]
        private int soundGetCargoOnWay = 3;

        [EffectSelector]
        [SerializeField]
        private int effectGetEarningOnWay = 3;

        [SerializeField, EffectSelector]
        private int effectGetCargo = 6;

        [SerializeField, EffectSelector]
        private int effectCargo = 7;

        [SerializeField, EffectSelector]
        private int effectTrail = 9;

        [SerializeField, EffectSelector]
        private int effectPutUnitToWay = 2;

        /// <summary>
        /// Counts down once in Update; movement starts only when it reaches zero or below.
        /// </summary>
        [SerializeField]
        private float delayMovement = 0.15f;

        [SerializeField]
        private float delayCargo = 0.6f;


        /// <summary>
        /// Speed multiplier; 1 is normal, Slow raises it toward 4 and eases it back.
        /// </summary>
        [SerializeField]
        private float k = 1;

        [SerializeField, SoundMixerSelector(SoundMixer.UI)]
        private int soundAccelerate = -1;


        [SerializeField]
        private EventTrigger trigger;

        [SerializeField]
        private Waypoint currentWaypoint;

        private Way way;

        private DataSlot dataSlot;

        private Transform cargo;

        private Transform trail;

        private ParticleSystem getCargoParticles;

        private ParticleSystem getEarningParticles;


        private float currentSpeed;
        private Coroutine slowCoroutine;

        public DataSlot DataSlot => dataSlot;

        /// <summary>
        /// Time.time of the last accepted OnAccelerate, used for the 1.5 s throttle.
        /// </summary>
        private float time;

        public int ID { get; set; }

        public UIItemType ItemType => UIItemType.ItemUnitSpawn;

        public DraggableObjectType Type => DraggableObjectType.Unit;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            way = parameters.Get<Way>(0);

            currentWaypoint = way.Waypoints[0];
            dataSlot = parameters.Get<DataSlot>(0);
            string idSlot = dataSlot.Id;
            string idUnit = dataSlot.UnitId;
            ReferenceUnit dataUnit = dataSlot.DataUnit.Reference;
            name = $"ItemUnitMergeGames [{dataUnit.Id}_{idSlot}]";
            level.text = dataUnit.Level.ToString();
            Sprite iconSprite = ResourcesLoader.Load<Sprite>(dataUnit.IconAction);
            if (iconSprite != null) icon.sprite = iconSprite;
            // Starts half an icon width right of the first waypoint, so the first target must be
            // the second waypoint; Waypoints needs at least two entries.
            rectTransform.localPosition = currentWaypoint.transform.localPosition + new Vector3(icon.rectTransform.sizeDelta.x / 2, 0, 0);
            currentWaypoint = way.Waypoints[1];

            // Faces the icon toward the new target before the first frame.
            Swap();

            if (!parameters.Get<bool>(0))
            {
                Instance<IEffects>(StaticType.Effects).Play(effectPutUnitToWay, rectTransform.position, Quaternion.identity);
            }

            getCargoParticles = Instance<IEffects>(StaticType.Effects).Play(effectGetCargo, rectTransform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            getCargoParticles.transform.SetParent(rectTransform);
            // Particles are created now but stopped, so they can be played later without spawning
            // again.
            getCargoParticles.Stop();

            getEarningParticles = Instance<IEffects>(StaticType.Effects).Play(effectGetEarningOnWay, rectTransform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            getEarningParticles.transform.SetParent(rectTransform);

            getEarningParticles.Stop();

            trail = Instance<IEffects>(StaticType.Effects).Play(effectTrail, rectTransform.position, Quaternion.identity);
            if (trail != null)
            {
                trail.SetParent(rectTransform);
            }


            currentSpeed = dataSlot.DataUnit.CurrentSpeed;
        }

        public void OnAccelerate()
        {
            // Time is stored before the input checks, so a call with no press still starts a new
            // 1.5 s window.
            if (Time.time - time < 1.5f) return;
            time = Time.time;

            if (Application.isEditor)
            {
                if (!Input.GetMouseButton(0)) return;
            }
            else
            {
                if (Input.touchCount == 0) return;
            }
            // Stopping a running Slow leaves k where it was, and the next Slow continues from that
            // value.
            if (slowCoroutine != null)
                StopCoroutine(slowCoroutine);

            if (soundAccelerate != -1)
            {
                Instance<ISounds>(StaticType.Sounds).Play(soundAccelerate);
            }

            transform.TweenScale(OnEndTween, TweenMode.PingPong);
        }

        private void OnEndTween()
        {
            slowCoroutine = StartCoroutine(Slow());
        }

        /// <summary>
        /// k rises at 6 per second until it reaches 4, which takes about 0.5 s from 1, then falls
        /// at 0.75 per second, about 4 s back to 1.
        /// </summary>
        private IEnumerator Slow()
        {
            while (k < 4)
            {
                k += Time.deltaTime * 6;
                yield return null;
            }

            while (k > 1)
            {
                k -= Time.deltaTime * 0.75f;
                yield return null;
            }

            // Clears the small undershoot left by the last frame's step.
            k = 1;
        }


        private void Update()
        {
            if (delayMovement > 0)
            {
                delayMovement -= Time.deltaTime;
                return;
            }
            // Stops the component from moving when the editor is not in play mode.
            if (!Application.isPlaying) return;
            RectTransform currentWay = (RectTransform)currentWaypoint.transform;

            Vector2 cenetr = rectTransform.localPosition;

            Vector2 currentWayPos = currentWay.localPosition;
            Vector2 dir = currentWayPos - cenetr;

            // Step = unit speed × frame time × speed × k along the unit direction; with unit speed
            // 1, speed 100, k 1 and 0.02 s this is 2 units per frame.
            cenetr += dataSlot.DataUnit.CurrentSpeed * Time.deltaTime * speed * k * (dir.normalized);

            float sizex = (icon.rectTransform.sizeDelta.x / 2);

            // Arrival is tested on the already stepped position and counts as within half an icon
            // width, so a fast step cannot overshoot by more than this margin before it switches
            // target.
            if (Vector2.Distance(cenetr, currentWayPos) < sizex)
            {

                switch (currentWaypoint.Type)
                {
                    case WaypointType.Cargo:
                    case WaypointType.Exit:
                        {
                            // Passes the current multiplier, so payouts depend on whether a boost
                            // is active.
                            dataSlot.Earning(k);

                            Instance<ISounds>(StaticType.Sounds).Play(soundGetEarningOnWay);

                            // Detaching keeps the burst at the payout point while the icon moves
                            // on.
                            getEarningParticles.transform.SetParent(null);
                            getEarningParticles.transform.position = rectTransform.position;
                            getEarningParticles.Play();

                            Reaction(StaticType.UI, Message.Earnings);
                            break;
                        }
                }

                // Advances by the waypoint's Index, so Index must match its array position; with 5
                // waypoints, index 4 wraps to 0.
                currentWaypoint = way.Waypoints[currentWaypoint.Index < way.Waypoints.Length - 1 ? (currentWaypoint.Index + 1) : 0];

                Swap();
            }

            rectTransform.localPosition = cenetr;
        }
      

        private void OnDestroy()
        {
            // The check avoids reaching for the effects service when it no longer exists, for
            // example during scene teardown.
            if (Exists(StaticType.Effects))
            { 
                Instance<IEffects>(StaticType.Effects).PutIntoPool(effectGetCargo, getCargoParticles);
                Instance<IEffects>(StaticType.Effects).PutIntoPool(effectGetEarningOnWay, getEarningParticles);
            }
        }

        /// <summary>
        /// After the delay the effect is made a child of this item and tweened from its current
        /// local position to this item's origin over 0.4 s.
        /// </summary>
        private IEnumerator CargoDelay(Transform effect, float value)
        {
            yield return new WaitForSeconds(value);
            effect.SetParent(rectTransform);
            effect.TweenPosition(null, transform.InverseTransformPoint(effect.position), Vector3.zero, 0.4f, TweenMode.OneWay);
        }

        /// <summary>
        /// Mathf.Sign returns 1 for zero, so a target straight above or below counts as to the
        /// right: the icon is mirrored and the cargo is shown; otherwise the icon keeps its normal
        /// scale and the cargo is hidden.
        /// </summary>
        private void Swap()
        {
            RectTransform currentWay = (RectTransform)currentWaypoint.transform;

            Vector2 dir = (Vector2)rectTransform.localPosition;
            Vector2 way = (Vector2)currentWay.localPosition;

            if (Mathf.Sign((way - dir).x) >= 0)
            {
                icon.transform.localScale = new Vector3(-1, 1, 1);
                if (cargo != null)
                {
                    cargo.gameObject.SetActive(true);
                }
            }
            else
            {
                icon.transform.localScale = new Vector3(1, 1, 1);

                if (cargo != null)
                { 
                    cargo.gameObject.SetActive(false);
                }
            }
        }

        private void OnReturnClick()
        {
            dataSlot.SetState(UnitState.Normal);
        }



        public void OnPointerClick(int mouseButton)
        {
            Debug.Log($"{name} OnPointerClick!");
        }

        public void OnPointerDown(int mouseButton)
        {
            Debug.Log($"{name} on mouse click!");
        }

        public void OnPointerUp(int mouseButton)
        {
            Debug.Log($"{name} OnPointerUp!");
        }

        public void Move(int index)
        {
            
        }

        private DataSlots dataSlots;

        private void Start()
        {
            // dataSlots is needed by OnDropObject, so a drop before Start has run would find it
            // unset.
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
        }

        public void OnDrop()
        {
            // Hands this item to the drag-and-drop controller as the drop target.
            Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);
        }

        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                // Drops are ignored while no way is free, and the dragged unit is left as it is.
                if (!dataSlots.HasFreeWay)
                {
                    return;
                }

                ((ItemUnitMergeGames)draggableObject).PutIntoWay();
            }
        }
    }
}
