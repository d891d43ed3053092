/*
 * Acts as a drop target for dragged merge units: dropping a unit on it clears that unit's slot,
 * plays a sound and shows an effect. It listens to UI messages, growing its scaling place when a
 * unit drag starts and shrinking it away when a drag ends, stopping running tweens first. Pointer
 * drag callbacks highlight it with an outline and a larger scale. OnDrop resets those visuals and
 * hands the button itself to the drag-and-drop controller's DropObject.
 */
namespace CyreLor.UI
{
    using UnityEngine;

    public class ButtonRemoveUnitMergeGames : UIBase, IDroppableObject, ISubscriber
    {
        #region SerializedFields
        /// <summary>
        /// Timing values for the grow and hide tweens in DragUnitStart and DragUnitEnd; the Range
        /// limits them to 0.1 to 5 in the inspector.
        /// </summary>
        [SerializeField, Range(0.1f, 5f)] private float growUpWait                              = 0.35f;
        [SerializeField, Range(0.1f, 5f)] private float growUpTime                              = 0.2f;
        [SerializeField, Range(0.1f, 5f)] private float hideWait                                = 0.2f;
        [SerializeField, Range(0.1f, 5f)] private float hideTime                                = 0.2f;
        [SerializeField] private UnityEngine.UI.Outline                  outlineEffect;
        /// <summary>
        /// Ids passed to the sound and effect players when a unit is removed.
        /// </summary>
        [SerializeField, SoundMixerSelector(SoundMixer.UI)] private int  soundRemoveUnit        = 16;
        [SerializeField, CyreLor.ATTRIBUTES.EffectSelector] private int     effectRemoveUnit       = 16;
        [SerializeField] private RectTransform                           scalingEffectPlace;
        #endregion SerializedFields

        #region MonoBehaviour
        #region Methods
        public void DragUnitStart()
        {
            if (scalingEffectPlace != null)
            {
                // Grows from whatever scale it has now up to one, so a drag start during an
                // unfinished hide continues from the current size.
                scalingEffectPlace.transform.Tween(EndTween, TweenParameter.Scale, scalingEffectPlace.transform.localScale, Vector3.one, growUpTime, growUpWait);
            }
        }

        private void EndTween()
        {
        }

        public void DragUnitEnd()
        {
            if (outlineEffect != null)
            {
                outlineEffect.enabled = false;
            }

            if (scalingEffectPlace != null)
            {
                // Shrinks x and y to zero and keeps z at 1, the same hidden scale that Start sets.
                scalingEffectPlace.transform.Tween(EndTween, TweenParameter.Scale, scalingEffectPlace.transform.localScale, new Vector3(0, 0, 1), hideTime, hideWait);
            }
        }
        #endregion Methods

        private void Start()
        {
            // This subscription is what delivers DragUnitStart and DragUnitEnd to Reaction; it is
            // removed in OnDestroy.
            AddSubscriber(StaticType.UI, this);

            if (outlineEffect != null)
            {
                outlineEffect.enabled = false;
            }

            if (scalingEffectPlace != null)
            {
                // Hidden until a unit drag starts.
                scalingEffectPlace.transform.localScale = new Vector3(0, 0, 1);
            }
        }

        private void OnDestroy()
        {
            RemoveSubscriber(StaticType.UI, this);
        }
        #endregion MonoBehaviour

        #region Interfaces
        #region IDroppableObject
        #region Methods
        public void OnBeginDrag()
        {
            // The highlight is applied only while the left or right mouse button is held.
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                if (outlineEffect != null)
                {
                    outlineEffect.enabled = true;
                }

                if (scalingEffectPlace != null)
                {
                    // 1.2 is above the grown size of 1 reached in DragUnitStart; OnEndDrag returns
                    // it to 1.
                    scalingEffectPlace.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
        }

        public void OnEndDrag()
        {
            if (outlineEffect != null)
            {
                outlineEffect.enabled = false;
            }

            if (scalingEffectPlace != null)
            {
                scalingEffectPlace.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        public void OnDrop()
        {
            // Both the highlight and the grown scale are reset before the controller handles the
            // drop.
            OnEndDrag();
            DragUnitEnd();
            Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);
        }

        public void OnDropObject(IDraggableObject draggableObject)
        {
            // Other draggable types are ignored. A Unit is cast to ItemUnitMergeGames and its slot
            // is emptied with the Removed action.
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                ((ItemUnitMergeGames)draggableObject).DataSlot.SetUnit(null, UnitAction.Removed);

                Instance<ISounds>(StaticType.Sounds).Play(soundRemoveUnit);
                // The effect plays at this button's position.
                Instance<IEffects>(StaticType.Effects).Play(effectRemoveUnit, rectTransform.position);
            }
        }
        #endregion Methods

        #region Properties
        public string Description { get => "[ButtonRemoveUnitMergeGames] " + rectTransform.GetName(); set => base.name = value; }
        #endregion Properties
        #endregion IDroppableObject

        #region ISubscriber
        #region Methods
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.DragUnitStart:
                    // Running tweens are stopped first, so the new grow or hide tween does not
                    // overlap an unfinished one.
                    scalingEffectPlace.transform.StopAllTweens();
                    DragUnitStart();
                    break;

                case Message.DragUnitEnd:
                    scalingEffectPlace.transform.StopAllTweens();
                    DragUnitEnd();
                    break;
            }
        }
        #endregion Methods
        #endregion ISubscriber
        #endregion Interfaces
    }
}
