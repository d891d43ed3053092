/*
 * Wraps one header item, creating it lazily under root with the configured title key and page.
 * Start forces creation in play mode and logs an error when no header can be made, which happens
 * when root is unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelHeader : UIBase
    {
        [SerializeField]
        private Transform root;

        [SerializeField]
        private string key = "window_shop_title";

        [SerializeField]
        private Page page = Page.Main;

        private ItemHeader header;

        private ItemHeader Header
        {
            get
            {
                // The header is created at most once; with no root, every access returns null.
                if (root != null && header == null)
                {
                    header = Create<ItemHeader>(UIItemType.ItemHeader, root, key, page);
                }
                return header;
            }
        }

        public Button GetButtonObject()
        {
            return Header.HeaderButton;
        }

        void Start()
        {
            if (!Application.isPlaying) return;
            if (Header == null)
            {
                Debug.LogError("Header is null");
            }
        }
    }
}
