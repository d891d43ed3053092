/*
 * Shows this panel only while the page named by the latest SetPage message on the UI channel
 * matches its own page.
 */
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelMain : UIBase, ISubscriber
    {
        [SerializeField]
        private Page page;

        public string Description
        {
            get => "Panel Main";
            set { }
        }

        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.SetPage)
            {
                // A panel set to Page.None ignores page changes and keeps its current visibility.
                if (page != Page.None)
                {
                    gameObject.SetActive(page == parameters.Get<Page>(0));
                }
            }
        }

        private void Start()
        {
            AddSubscriber(StaticType.UI, this);
        }

        private void OnDestroy()
        {
            RemoveSubscriber(StaticType.UI, this);
        }
    }
}
