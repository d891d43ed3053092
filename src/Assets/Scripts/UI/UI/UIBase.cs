/*
 * Base component for UI views. It caches its RectTransform once in Init, and it looks up shared
 * services and the tutorial data only when first used. Its helpers spawn one UI item per
 * collection entry through UIItemType. Messages go out through Reaction to the UI hub registered
 * under StaticType.UI. The reference and data getters just delegate to the given ReferenceType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    /// <summary>
    /// Awake, and with it Init, also runs in the editor outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class UIBase : MonoBehaviourBase
    {
        /// <summary>
        /// Id used to fetch the tutorial data the first time DataTutorial is read.
        /// </summary>
        [SerializeField] private string dataTutorialId = "tutorials.main";
        
        [SerializeField] protected RectTransform rectTransform;
        /// <summary>
        /// Serialized, so a saved true makes Init return early and keeps whatever rectTransform was
        /// serialized.
        /// </summary>
        [SerializeField] protected bool         inited;

        private ITweenAnimation dotween;
        private ISounds         sounds;
        private IMainCamera     mainCamera;

        private DataTutorial dataTutorial;

        /// <summary>
        /// Each service is looked up on first access and cached; a null result is looked up again
        /// on the next access.
        /// </summary>
        protected ITweenAnimation DOTween
        {
            get
            {
                if (dotween == null)
                    dotween = StaticType.DOTween.Instance<ITweenAnimation>();
                return dotween;
            }
        }

        protected ISounds Sounds
        {
            get
            {
                if (sounds == null)
                    sounds = StaticType.Sounds.Instance<ISounds>();
                return sounds;
            }
        }

        protected IMainCamera MainCamera
        {
            get
            {
                if (mainCamera == null)
                    mainCamera = StaticType.MainCamera.Instance<IMainCamera>();
                return mainCamera;
            }
        }

        protected DataTutorial DataTutorial
        {
            get
            {
                if (dataTutorial == null)
                    dataTutorial = ReferenceType.Tutorials.GetData<DataTutorial>(dataTutorialId);
                return dataTutorial;
            }
        }
        
        /// <summary>
        /// sizeDelta equals the rect size only when the anchors coincide; both need rectTransform
        /// to be set by Init or serialization.
        /// </summary>
        protected float Width  => rectTransform.sizeDelta.x;
        protected float Height => rectTransform.sizeDelta.y;

        protected virtual void Awake()
        {
            Init();
        }
        
        /// <summary>
        /// Guarded by inited, so repeated calls from Awake or subclasses do the work once.
        /// </summary>
        protected virtual void Init()
        {
            if (inited) return;
            
            rectTransform = GetComponent<RectTransform>();
            
            inited = true;
        }

        /// <summary>
        /// Entries with a null Reference or with Draw off are logged and skipped. Each created item
        /// gets the caller's parameters, then the entry, then its index in the collection, so
        /// indices skip: if entry 1 is skipped, entry 2 is created with index 2 but lands at list
        /// position 1.
        /// </summary>
        protected virtual List<T> DrawItems<T>(Transform root, DataCollection dataCollection, UIItemType itemType, params object[] parameters)
            where T : IUIItem
        {
            var items = new List<T>(dataCollection.Items.Count);

            for (int i = 0; i < dataCollection.Items.Count; i++)
            {
                var item = dataCollection.Items[i];

                if (item.Reference == null)
                {
                    Debug.LogError(item.ReferenceId + " reference is null");
                    continue;
                }

                if (!item.Reference.Draw)
                {
                    Debug.LogError(item.ReferenceId + " !item.Reference.Draw");
                    continue;
                }

                var prms = new List<object>();
                prms.AddRange(parameters);
                prms.Add(item);
                prms.Add(i);
                
                items.Add(itemType.Create<T>(root, prms.ToArray()));
            }

            return items;
        }
        
        protected virtual List<T> DrawItems<T>(Transform root, ReferenceCollection referenceCollection, UIItemType itemType, params object[] parameters)
            where T : IUIItem
        {
            var items = new List<T>(referenceCollection.Items.Count);

            for (int i = 0; i < referenceCollection.Items.Count; i++)
            {
                // Entries not meant to be drawn are skipped silently here, and as above the index
                // passed on stays the collection index.
                if (!referenceCollection.Items[i].Draw) continue;
                
                var prms = new List<object>();
                prms.AddRange(parameters);
                prms.Add(referenceCollection.Items[i]);
                prms.Add(i);
                
                items.Add(itemType.Create<T>(root, prms.ToArray()));
            }

            return items;
        }

        // сообщение в UI (окна получают его через подписку на UI)
        protected void Reaction(Message message, params object[] parameters)
        {
            StaticType.UI.Reaction(message, parameters);
        }

        protected IUIItem Create(UIItemType type, Transform root, params object[] parameters)
        {
            return type.Create(root, parameters);
        }

        protected T Create<T>(UIItemType type, Transform root, params object[] parameters)
            where T : IUIItem
        {
            return type.Create<T>(root, parameters);
        }

        public T GetRef<T>(ReferenceType type, string id)
            where T : Reference
        {
            return type.GetRef<T>(id);
        }

        public T GetRefs<T>(ReferenceType type)
            where T : ReferenceCollection
        {
            return type.GetRefs<T>();
        }

        public T GetData<T>(ReferenceType type, string  id)
            where T : Data
        {
            return type.GetData<T>(id);
        }

        public T GetDatas<T>(ReferenceType type)
            where T : DataCollection
        {
            return type.GetDatas<T>();
        }
    }
}
