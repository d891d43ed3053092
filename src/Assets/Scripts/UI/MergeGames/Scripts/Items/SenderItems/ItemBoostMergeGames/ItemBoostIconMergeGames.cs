/*
 * Displays a boost icon entry with a translated info line, and listens on the UI channel for as
 * long as it exists. Initialize reads the icon path, the info text key, the id and the boost type
 * from the parameter array. Start adds the object to the UI subscribers and OnDestroy removes it
 * again, while Reaction ignores every message.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemBoostIconMergeGames : UIBase, IUIItem, ISubscriber
    {
        [SerializeField] private BoostIconType type;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI boostInfoText;
        [SerializeField] private Button button;
        
        private string iconString = "";
        private int id = -1;

        #region IUIItem

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemBoostIcon; }
        }

        /// <summary>
        /// Always returns the same fixed label, and any assigned value is discarded.
        /// </summary>
        public string Description
        {
            get { return "[ItemBoostIcon]"; }
            set { }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {

            iconString = parameters.Get<string>(0);
            if (boostInfoText != null)
            {
                boostInfoText.text = parameters.Get<string>(1).Translate();
            }

            // The id is read after the text, and the boost type replaces the value set in the
            // inspector.
            id = parameters.Get<int>(0);
            type = parameters.Get<BoostIconType>();

        }
        
        public void Move(int index)
        {
        }

        public void Reaction(Message message, params object[] parameters)
        {
        }

        #endregion //IUIItem

        private void Start()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
        }

        private void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }

    }

}
