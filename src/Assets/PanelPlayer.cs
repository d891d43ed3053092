/*
 * Keeps a row of resource widgets under resourcesRoot in step with a list of resource ids. Start
 * loads the resources data, shows its default filter and moves the panel to the end of its
 * siblings so it draws above them. A SetPage message for the Base or Main page reapplies that
 * default. Set passes a filter to Init, which hides every cached widget, then re-initializes or
 * creates one widget per id, so widgets persist across filters and each id gets a widget only
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using Button = UnityEngine.UI.Button;

namespace CyreLor.UI
{
    public class PanelPlayer : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Set in Awake, so the last PanelPlayer to wake is the one exposed.
        /// </summary>
        public static PanelPlayer Instance { get; set; }

        [SerializeField]
        private Transform resourcesRoot;

        public virtual string Description
        {
            get { return "[PanelPlayer] " + name; }
            set { name = value; }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.SetPage)
            {
                var page = parameters.Get<Page>(0);
                if (page == Page.Base || page == Page.Main)
                {
                    Set(dataResources.Reference.DefaultFilter);
                }
            }
        }

        void Awake()
        {
            Instance = this;
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
        }

        /// <summary>
        /// Cache of created widgets keyed by resource ReferenceId; entries are reused and never
        /// removed.
        /// </summary>
        private Dictionary<string, IUIItem> resourceItems = new Dictionary<string, IUIItem>();

        private DataResources dataResources;

        void Start()
        {
            dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            Set(dataResources.Reference.DefaultFilter);
            transform.SetAsLastSibling();
        }

        public void Set(List<string> filter)
        {
            Init(dataResources, filter);
        }

        private void Init(DataResources resources, List<string> filter = null)
        {
            // A null filter falls back to every resource whose Reference is visible, in the order
            // of resources.Items.
            if (filter == null)
            {
                filter = new List<string>();
                foreach (Data data in resources.Items)
                {
                    if (((DataResource)data).Reference.IsVisible)
                    {
                        filter.Add(data.ReferenceId);
                    }
                }
            }

            foreach (KeyValuePair<string,IUIItem> item in resourceItems)
            {//hide inactive
                ((UIBase)item.Value).gameObject.SetActive(false);
            }

            foreach (string referenceId in filter)
            {//show and create active
                DataResource resource = resources.GetItem<DataResource>(referenceId);
                if (resource != null && resource.Reference != null)
                {
                    IUIItem resourceItemUI = null;
                    if (resourceItems.TryGetValue(resource.ReferenceId, out resourceItemUI))
                    {
                        // The index passed is the id's first position in the filter, so for filter
                        // [a, b] widget b gets 1. A repeated id reuses its first index.
                        resourceItemUI.Initialize(resource, filter.IndexOf(resource.ReferenceId));
                    }
                    else
                    {
                        resourceItemUI = resource.Reference.ItemType.Create(resourcesRoot, resource, filter.IndexOf(resource.ReferenceId));
                        resourceItems[resource.ReferenceId] = resourceItemUI;
                    }
                    ((UIBase)resourceItemUI).gameObject.SetActive(true);
                }
            }
        }

        void OnDestroy ()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }
    }
}
