/*
 * Shows one shop entry for a bonus, with a buy button that is enabled only when the payer can
 * afford the price. Initialize reads the bonus data and payer from its parameters and calls
 * UpdateItem, which sets the name text and rebuilds the price view. It then loads the icon and the
 * translated description and wires the buy button. A click first plays a ping-pong scale tween,
 * and the tween's callback sends the purchase message and refreshes the entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemBoostShopMergeGames : UIBase, IUIItem
    {
        [SerializeField] private TextMeshProUGUI unitName;
        [SerializeField] private Image unitIcon;
        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private Button buttonBuy;
        [SerializeField] private RectTransform buttonContextPlacer;
        [SerializeField] private RectTransform costContextPlacer;

        /// <summary>
        /// Supplies the icon, description, price and id; it must be assigned before UpdateItem
        /// runs, since UpdateItem reads its Price.
        /// </summary>
        private ReferenceBonusGrade bonusData;
        private string unitIconPath = "";
        private string unitDescription = "";
        private long id = -1;
        private IPrice priceInfo;
        private IPayer payer;

        /// <summary>
        /// The price view created under buttonContextPlacer; each refresh destroys the previous one
        /// before making a new one, so views do not stack.
        /// </summary>
        private IUIItem buttonBuyItem;
        private IUIItem costViewItem;

        #region IUIItem

        public int ID
        {
            get { return (int) id; }
            set { id = value; }
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemBoostShop; }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            bonusData = parameters.Get<ReferenceBonusGrade>(0);
            payer = parameters.Get<IPayer>(0);
            // Runs before the icon and description are set because it needs only bonusData, which
            // was assigned just above.
            UpdateItem();
            unitIconPath = bonusData.Icon;
            unitDescription = bonusData.Description;
            // The click does not buy directly; the purchase runs in OnBuyClick once the scale
            // tween finishes.
            buttonBuy.onClick.AddListener(TweenBuyButton);
            var _icon = ResourcesLoader.Load<Sprite>(unitIconPath);
            if (_icon != null) {
                unitIcon.sprite = _icon;
            }
            if (descriptionText != null)
            {
                descriptionText.text = unitDescription.Translate();
            }
        }

        private IUIItem CreateButtonBuy(IPrice _price, IPayer payer, RectTransform parent)
        {
            return UIItemType.ItemPriceView.Create(parent, _price, payer);
        }
        #endregion //IUIItem

        public void UpdateItem()
        {
            priceInfo = bonusData.Price;
            if (unitName != null && priceInfo != null) {
                unitName.text = priceInfo.TextLeft.Translate();
            }
            
            UpdateButton();
        }

        /// <summary>
        /// There are three outcomes: a price the payer can afford (Check with quantity 1) gets a
        /// fresh price view and an interactable button; no price hides the button; an unaffordable
        /// price still shows the price view, but the button stays visible and disabled.
        /// </summary>
        void UpdateButton()
        {
            if (priceInfo != null && priceInfo.Check(payer,1))
            {
                if (buttonBuyItem != null)
                {
                    buttonBuyItem.DestroySelf();
                }
            
                buttonBuyItem = CreateButtonBuy(priceInfo,payer,buttonContextPlacer);
                buttonBuy.gameObject.SetActive(true);
                buttonBuy.interactable = true;
                return;
            }
        
            if (priceInfo == null)
            {
                buttonBuy.gameObject.SetActive(false);
                return;
            }
        
            if (buttonBuyItem != null)
            {
                buttonBuyItem.DestroySelf();
            }
            buttonBuyItem = CreateButtonBuy(priceInfo,payer,buttonContextPlacer);
            buttonBuy.gameObject.SetActive(true);
            buttonBuy.interactable = false;
        
        }

 
        void TweenBuyButton()
        {
            buttonBuy.transform.TweenScale(OnBuyClick, TweenMode.PingPong);
        }

        void OnBuyClick()
        {
            // Sends the buy request with the bonus id, then refreshes so the button state reflects
            // what the payer can now afford.
            ExtensionsBase.Reaction(StaticType.UI, Message.ItemShopBuy, ReferenceType.PermatentBonuses, bonusData.Id);
            UpdateItem();
        }

        public void Move(int index)
        {
        }
    }

}
