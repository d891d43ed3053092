/*
 * Runs a step-by-step tutorial overlay that places a highlight image and an animated hand over the
 * target of the current step. After one frame, play-mode start finds the track and slot panels and
 * the tutorial data. It then either hides the overlay or subscribes to tutorial changes and to UI
 * messages. A UI message that matches the current step advances the tutorial. Each tutorial change
 * waits a frame, and for merge steps it also waits for two ready units, before it repositions the
 * overlay and reports the step to analytics.
 */
namespace CyreLor.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    using CyreLor;
    using CyreLor.ATTRIBUTES;

	public class PanelTutorial : UIBase, ISubscriber
	{
        [SerializeField]
        private string tutorialId = "tutorials.main";

        [SerializeField, EffectSelector]
        private int effectTutorialAttention = 1;

        [SerializeField] private Image image;
        [SerializeField] private Image hand;

        private PanelTrack panelTrack;
        private PanelSlots panelSlots;
        private DataSlots dataSlots;
        private DataTutorial dataTutorial;

        /// <summary>
        /// The setter renames the GameObject, and the getter adds a prefix to that name.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return "[PanelTutorial] " + name;
            }
            set
            {
                name = value;
            }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            // Only the message named by the current step counts toward it, and messages are
            // ignored once the tutorial is completed.
            if (!dataTutorial.IsCompleted && message == dataTutorial.CurrentStep.Message)
            {
                dataTutorial.IncrementAmount();
            }
        }

        private void Start()
        {
            if (Application.isPlaying)
            {
                StartCoroutine(InitRoutine());
            }
        }

        private void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            if (dataTutorial != null)
            {
                dataTutorial.OnChangedItem -= OnUpdateTutorial;
            }
            hand.transform.StopAllTweens();
        }

        private IEnumerator InitRoutine()
        {
            // Setup is delayed one frame so that the other panels under the same root can be
            // found.
            yield return null;

            panelTrack = transform.root.GetComponentInChildren<PanelTrack>();
            panelSlots = transform.root.GetComponentInChildren<PanelSlots>();
            dataSlots = ExtensionsBase.GetDatas<DataSlots>(ReferenceType.Slots);
            dataTutorial = ExtensionsBase.GetData<DataTutorial>(ReferenceType.Tutorials, tutorialId);

            // When the slot collection already holds more than five items, the tutorial is marked
            // completed and the overlay is hidden.
            if (dataTutorial != null && dataSlots.Items.Count > 5)
            {
                dataTutorial.IsCompleted = true;
            }

            if (dataTutorial != null && !dataTutorial.IsCompleted)
            {
                dataTutorial.OnChangedItem += OnUpdateTutorial;
                OnUpdateTutorial();

                // Moves the overlay to the end of its siblings so it is drawn above the other UI.
                transform.SetAsLastSibling();

                ExtensionsBase.AddSubscriber(StaticType.UI, this);
            }
            else
            {
                image.gameObject.SetActive(false);
                hand.gameObject.SetActive(false);
            }
        }

        private void OnEndTweenHand()
		{
            ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(effectTutorialAttention, hand.transform.position, Quaternion.identity);
        }

        private void OnUpdateTutorial()
        {
            StartCoroutine(WaitForFrame());
        }

        private void UpdateTutorial()
        {
            if (dataTutorial.IsCompleted)
            {
                image.gameObject.SetActive(false);
                hand.gameObject.SetActive(false);
                hand.transform.StopAllTweens();
                return;
            }

            ReferenceTutorialStep step = dataTutorial.CurrentStep;

            if (step == null)
            {
                return;
            }

            if (step.GetCase)
            {
                ExtensionsBase.Instance<ICaseGenerator>(StaticType.CaseGenerator).Generate();
            }

            image.gameObject.SetActive(true);

            // FindUnit targets the first busy unit and FindBox targets the first hidden one. Other
            // steps look up step.Item under the UI root.
            Transform target = step.FindUnit ? GetUnit(UnitState.Busy) : step.FindBox ? GetUnit(UnitState.Hidden) : UI.Root.Find(step.Item);

            if (target == null)
            {
                Debug.LogErrorFormat("Tutorial object {0} is null!!!", step.Item);
                return;
            }

            image.transform.position = target.position;
            image.transform.localScale = Vector3.one * step.Scale;
            hand.gameObject.SetActive(step.ShowHand);
            hand.transform.position = target.position;

            // This event is sent every time a step is displayed, so a step that is shown again is
            // reported again.
            ExtensionsBase.Instance<IAnalytics>(StaticType.Analytics).SendEvent("tutorial",new Dictionary<string, object>() 
            { 
                {"step", step.Id },
                {"step_number", step.Order }
            });

            hand.transform.StopAllTweens();

            // A step scale of 0 hides the hand by scaling it to zero.
            if (step.Scale == 0)
            {
                hand.transform.localScale = Vector3.zero;
            }
            else if (step.Merge)
            {
                // Merge steps slide the hand from the first ready unit to the second, and
                // PutIntoWay steps slide it from the first ready unit to the track's
                // TutorialArrow. Both positions are converted to this panel's local space.
                Vector3 posStart = GetUnit(UnitState.Normal, 0).position;
                Vector3 startPosition = transform.InverseTransformPoint(posStart);
                Vector3 endPosition = transform.InverseTransformPoint(GetUnit(UnitState.Normal, 1).position);

                Debug.LogFormat("Start: {0}, End: {1}", startPosition, endPosition);

                hand.transform.localScale = Vector3.one;
                hand.transform.position = posStart;

                hand.transform.TweenPosition(OnEndTweenHand, startPosition, endPosition, 1.1f, TweenMode.OneWay, -1, 0.4f);
            }
            else if (step.PutIntoWay)
			{
                Vector3 posStart = GetUnit(UnitState.Normal, 0).position;
                Vector3 startPosition = transform.InverseTransformPoint(posStart);
                Vector3 endPosition = transform.InverseTransformPoint(panelTrack.transform.Find("TutorialArrow").position);

                hand.transform.localScale = Vector3.one;
                hand.transform.position = posStart;

                hand.transform.TweenPosition(OnEndTweenHand, startPosition, endPosition, 1.1f, TweenMode.OneWay, -1, 0.4f);
            }
            else
            {
                hand.transform.localScale = Vector3.one;
                // Other steps pulse the hand between scale 1 and 1.2, and each tween end triggers
                // the attention effect at the hand.
                hand.transform.TweenScale(OnEndTweenHand, Vector3.one, Vector3.one * 1.2f, 0.5f, TweenMode.PingPong, -1);
            }
        }

        private IEnumerator WaitForFrame()
		{
            yield return null;

			ReferenceTutorialStep step = dataTutorial.CurrentStep;

            if (step != null && step.Merge)
			{
                int count = 0;

                // Recounts occupied slots in the Normal state every frame until at least two
                // exist, because a merge step needs two units to point between.
                while (count < 2)
				{
                    count = 0;

                    foreach (DataSlot slot in dataSlots.Items)
                    {
                        if (!slot.UnitId.IsNullOrEmpty() && slot.State == UnitState.Normal)
						{
                            count++;
						}
					}
					yield return null;
				}
			}
			UpdateTutorial();
        }

        /// <summary>
        /// Returns the transform of the index-th occupied slot in the given state, counting only
        /// matches. Index 1 gives the second match, and the result is null when there are fewer
        /// matches.
        /// </summary>
        private Transform GetUnit(UnitState state, int index = 0)
        {
            int count = 0;
            foreach (DataSlot slot in dataSlots.Items)
            {
                if (!slot.UnitId.IsNullOrEmpty())
                {
                    if (slot.State == state)
                    {
                        if (index == count)
                        {
                            return panelSlots.Dictionary[slot].transform;
                        }
                        else
                        {
                            ++count;
                        }
                    }
                }
            }

            return null;
        }
    }
}
