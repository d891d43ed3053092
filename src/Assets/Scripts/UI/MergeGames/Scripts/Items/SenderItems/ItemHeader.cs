/*
 * Renders a section header with a translated title and an optional button that switches to a page.
 * Passing Page.None hides the button instead of assigning it, so a header with no target shows
 * only its text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemHeader : UIBase, IUIItem
    {
        [SerializeField] private UIButtonSetPage button;
        [SerializeField] private TextMeshProUGUI text;

        /// <summary>
        /// Exposes the inner Button of the page-switching component so callers can reach it
        /// directly.
        /// </summary>
        public Button HeaderButton => button.ButtonObject;


        #region IUIItem

        public int ID
        {
            get;
            set;
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemHeader; }
        }
        
        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            text.text = parameters.Get<string>().Translate();
            Page _page = parameters.Get<Page>(0);
            if (_page != Page.None)
            {
                button.Page = _page;
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }

        #endregion //IUIItem

        public void Move(int index)
        {
   
        }
    }
    
}
