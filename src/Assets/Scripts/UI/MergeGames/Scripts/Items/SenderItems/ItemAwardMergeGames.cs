/*
 * Shows one quest award as an icon whose sprite follows the quest's state. Initialize takes the
 * quest data and its grade reference, subscribes UpdateItem to the quest's OnChangedItem event and
 * draws once right away. OnDestroy removes that subscription, so later quest changes stop reaching
 * a destroyed object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemAwardMergeGames : UIBase, IUIItem
    {
        
        [SerializeField] private Image icon;
        [SerializeField] private Image backImage;
        [SerializeField] private AwardType awardType;

        private DataQuest dataQuest;
        private ReferenceQuestGrade refQuest;
        
        private int id = -1;

        #region IUIItem

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemAwardIcon; }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            dataQuest = parameters.Get<DataQuest>(0);
            refQuest = parameters.Get<ReferenceQuestGrade>();
            // Subscribing before the first UpdateItem call means the first draw and every later
            // change both go through the same method.
            dataQuest.OnChangedItem += UpdateItem;
            UpdateItem();  
            id = parameters.Get<int>();
        }

        /// <summary>
        /// Picks the sprite path by state: Icon only when the quest is Completed, and IconUnactive
        /// for every other state. Nothing happens if the icon image is not assigned, and the
        /// previous sprite stays if loading returns null.
        /// </summary>
        void UpdateItem()
        {
            if (icon != null)
            {
                if (dataQuest.State == QuestState.Completed)
                {
                    var _icon = Resources.Load<Sprite>(refQuest.Icon);
                    if (_icon != null)
                    {
                        icon.sprite = _icon;
                    }                    
                }
                else
                {
                    var _icon = Resources.Load<Sprite>(refQuest.IconUnactive);
                    if (_icon != null)
                    {
                        icon.sprite = _icon;
                    }
                }
            }
        }

        void OnDestroy()
        {
            dataQuest.OnChangedItem -= UpdateItem;
        }

        #endregion //IUIItem

        public void Move(int index)
        {
        }
        
    }
}
