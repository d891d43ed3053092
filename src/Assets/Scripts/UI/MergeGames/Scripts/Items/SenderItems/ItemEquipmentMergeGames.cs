/*
 * Shows one permanent bonus as a clickable equipment slot and sends messages to the UI channel.
 * Initialize stores the bonus data, subscribes UpdateItem to its change event, draws once and
 * wires the button. A click plays a ping-pong scale tween, and its callback sends a request to
 * open the shop page to every subscriber. Start registers the UI instance as a subscriber, and
 * OnDestroy undoes both the data subscription and that registration.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemEquipmentMergeGames : UIBase, IUIItem, ISender
    {
        [SerializeField] private Image icon;
        [SerializeField] private Button button;
        [SerializeField] private TextMeshProUGUI captionText;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private TextMeshProUGUI descriptionText;

        [SerializeField] private Sprite emptySprite;
        private DataPermanentBonus bonusData;
        
        ReferenceBonusGrade curGrade;
        private int id = -1;
        #region IUIItem

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemEquipmentIcon; }
        }

        public string Description
        {
            // Joins the item type name with the id: ItemEquipmentIcon with id 5 gives
            // ItemEquipmentIcon5. It identifies the item in the null-subscriber error log.
            get { return ItemType.ToString() + ID; }
            set { }
        }

        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        void Start()
        {
            AddSubscriber(ExtensionsBase.Instance(StaticType.UI));
        }

        public void Initialize(object[] parameters)
        {
            bonusData = parameters.Get<DataPermanentBonus>(0);
            id = parameters.Get<int>(0);
            if (bonusData != null)
            {
                bonusData.OnChangedItem += UpdateItem;
            }

            UpdateItem();
            button.onClick.AddListener(TweenOnClickButton);
        }

        void TweenOnClickButton()
        {
            // OnButtonClick is passed as the tween callback, so the page change runs through the
            // tween and not directly on click.
            button.transform.TweenScale(OnButtonClick, TweenMode.PingPong);
        }

        void OnButtonClick()
        {
            // Sends the shop page and the value 1 as extra parameters to all subscribers; what
            // happens next depends on each subscriber's Reaction.
            Event(Message.SetPage, Page.Shop,1);
        }

        public void UpdateItem()
        {
            // Without bonus data the button is disabled and only the icon is reset to the empty
            // sprite, so caption, level and description keep whatever text they had.
            button.interactable = bonusData != null;
            if (bonusData != null)
            {
                curGrade = bonusData.CurrentGrade;
                if (icon != null)
                {
                    var _icon = this.ResourcesLoader.Load<Sprite>(curGrade.Icon);
                    if (_icon != null)
                    {
                        icon.sprite = _icon;
                    }                    
                }

                if (captionText != null)
                {
                    captionText.text = curGrade.Name.Translate();
                }

                if (levelText != null)
                {
                    // Produces text such as (Lv3) when the translated key gives Lv and the grade
                    // level is 3. The parentheses and the order are fixed here, and no space is
                    // added before the level.
                    levelText.text = "(" + "c_lv".Translate() + curGrade.Level + ")";
                }

                if (descriptionText != null)
                {
                    
                    descriptionText.text = curGrade.Description.Translate();
                }
            }
            else
            {
                icon.sprite = emptySprite;
            }
        }

        public void OnDestroy()
        {
            if (bonusData != null)
            {
                bonusData.OnChangedItem -= UpdateItem;
            }
            RemoveSubscriber(ExtensionsBase.Instance(StaticType.UI));
        }

        #endregion //IUIItem

        public void Move(int index)
        {
        }

        #region Subscriber

        public List<ISubscriber> subscribers;
        
        public List<ISubscriber> Subscribers
        {
            get { return subscribers; }
        }

        /// <summary>
        /// Logs an error and returns on null, creates the list on first use, and skips subscribers
        /// already present, so each one is notified at most once per Event.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                Debug.LogErrorFormat("Subscriber is null! {0}", Description);
                return;
            }

            if (Subscribers == null)
            {
                subscribers = new List<ISubscriber>();
            }

            if (Subscribers.Contains(subscriber))
            {
                return;
            }
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            if (subscriber != null)
            {
                Subscribers.Remove(subscriber);
            }
        }

        public void Event(Message message, params object[] parameters)
        {
            // Subscribers are called in the order they were added.
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message,parameters);
            }
        }

        #endregion
        
    }

}
