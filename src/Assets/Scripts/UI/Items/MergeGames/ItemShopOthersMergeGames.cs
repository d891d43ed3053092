/*
 * A shop row for one grade of a permanent bonus, built from the grade reference, the bonus data
 * and an exchange-window callback passed to Initialize. Initialize fills the name, level, icon and
 * description, then subscribes UpdateItem to bonus changes and resource changes, so the row is
 * redrawn when the owned grade or the payer's funds change. OnDestroy removes both handlers.
 * UpdateButton compares the grade's level with the owned grade to pick one of three states: owned,
 * buyable next or locked. A buy click plays a scale tween, then either sends a shop-buy reaction
 * or opens the exchange window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    using DG.Tweening;
    using static WindowShopMergeGame;

    public class ItemShopOthersMergeGames : UIBase, IUIItem
    {
        [SerializeField] TextMeshProUGUI unitName;
        [SerializeField] TextMeshProUGUI unitLevel;
        [SerializeField] Image unitIcon;

        [SerializeField] TextMeshProUGUI saleText;
        [SerializeField] Image saleIcon;

        [SerializeField] TextMeshProUGUI descriptionText;

        string saleIconPath = "";
        string unitIconPath = "";
        string unitDescription = "";

        [SerializeField] Button buttonBuy;
        [SerializeField] RectTransform buttonContextPlacer;

        [SerializeField] RectTransform imageLock;
        [SerializeField] RectTransform imageOwned;
        [SerializeField] TextMeshProUGUI ownedText;

        /// <summary>
        /// Stored as a long starting at -1; the ID property casts it to int on read.
        /// </summary>
        long id = -1;

        ReferenceBonusGrade referenceGrade;
        DataPermanentBonus bonusData;
        IPrice priceInfo;

        IUIItem buttonBuyItem;
        DataResources dataResources;
        OpenExchangeWindowFromShop OpenExchangeWindow;

        /// <summary>
        /// OnDrawGizmos writes world corners here and Initialize writes local corners, so what
        /// these hold depends on which ran last.
        /// </summary>
        Vector3 bottomLeftCorner = Vector3.zero;
        Vector3 topRightCorner = Vector3.zero;

        /// <summary>
        /// Editor-only outline: the world corners come back bottom-left, top-left, top-right,
        /// bottom-right, and the four lines join them in that order.
        /// </summary>
        void OnDrawGizmos()
        {
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            bottomLeftCorner = corners[0];
            topRightCorner = corners[2];
            Debug.DrawLine(corners[0], corners[1], Color.green);
            Debug.DrawLine(corners[1], corners[2], Color.green);
            Debug.DrawLine(corners[2], corners[3], Color.green);
            Debug.DrawLine(corners[3], corners[0], Color.green);
        }

        /// <summary>
        /// Tests vertical overlap only, with corner 0 as the bottom and corner 2 as the top.
        /// Example: with the parent spanning y 0 to 500, an item from -80 to -10 is turned off,
        /// while one from -80 to 20 stays on. Edges that only touch count as visible.
        /// </summary>
        public void SetVisibleInRect(RectTransform parentRect)
        {
            Vector3[] corners = new Vector3[4];

            rectTransform.GetWorldCorners(corners);

            Vector3[] parentCorners = new Vector3[4];
            parentRect.GetWorldCorners(parentCorners);

            gameObject.SetActive(parentCorners[0].y <= corners[2].y && parentCorners[2].y >= corners[0].y);
        }

        public int ID
        {
            get => (int)id;
            set => id = value;
        }

        public UIItemType ItemType => UIItemType.ItemShopOthers;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(object[] parameters)
        {
            Vector3[] corners = new Vector3[4];
            rectTransform.GetLocalCorners(corners);
            bottomLeftCorner = corners[0];
            topRightCorner = corners[2];
            // All three values come from the same parameter array. UpdateItem reads referenceGrade
            // and bonusData, so they must be set before the call below.
            OpenExchangeWindow = parameters.Get<OpenExchangeWindowFromShop>(0);
            referenceGrade = parameters.Get<ReferenceBonusGrade>(0);
            bonusData = parameters.Get<DataPermanentBonus>(0);
            UpdateItem();
            unitIconPath = referenceGrade.Icon;
            unitDescription = referenceGrade.Description;

            // Each handler added here has a matching removal in OnDestroy.
            bonusData.OnChangedItem += UpdateItem;
            buttonBuy.onClick.AddListener(TweenBuyButton);

            var sprite = ResourcesLoader.Load<Sprite>(unitIconPath);
            if (sprite != null)
            {
                unitIcon.sprite = sprite;
            }

            if (descriptionText != null)
            {
                descriptionText.text = unitDescription.Translate();
            }

            if (ownedText != null)
            {
                ownedText.text = "lbl_owned".Translate();
            }

            // The resource data is fetched once. Its collection event makes UpdateItem run again,
            // so the affordability check on the buy button stays current.
            if (dataResources == null)
            {
                dataResources = ExtensionsBase.GetDatas<DataResources>(ReferenceType.Resources);
            }

            dataResources.OnChangedCollection += UpdateItem;
            // This gives the GameObject a name such as ItemShopOthers[5] after the reference id.
            name = "ItemShopOthers[" + referenceGrade.Id + "]";
        }

        private IUIItem CreateButtonBuy(IPrice _price, IPayer payer, RectTransform parent)
        {
            return UIItemType.ItemPriceOthersView.Create(parent, _price, payer);
        }

        private void OnDestroy()
        {
            // These null checks cover an item destroyed before Initialize ran.
            if (bonusData != null)
            {
                bonusData.OnChangedItem -= UpdateItem;
            }

            if (dataResources != null)
            {
                dataResources.OnChangedCollection -= UpdateItem;
            }
        }

        public void UpdateItem()
        {
            // The price is read again on every refresh, so a changed price on the reference is
            // picked up.
            priceInfo = referenceGrade.Price;

            if (unitName != null)
            {
                unitName.text = referenceGrade.Name.Translate();
            }

            if (unitLevel != null)
            {
                // Builds text such as "(" + translated prefix + "3" + ")", with no space added
                // between the prefix and the level.
                unitLevel.text = "(" + "c_lv".Translate() + referenceGrade.Level.ToString() + ")";
            }

            if (saleText != null)
            {
                saleText.text = "0%".Translate();
            }

            UpdateButton();
        }

        /// <summary>
        /// Example with an owned grade of 2: levels 1 and 2 show as owned, level 3 gets the buy
        /// button, and level 4 or higher shows the lock.
        /// </summary>
        private void UpdateButton()
        {
            if (referenceGrade.Level <= bonusData.Grade)
            {
                buttonBuy.gameObject.SetActive(false);
                imageOwned.gameObject.SetActive(true);
                imageLock.gameObject.SetActive(false);

                return;
            }

            if (referenceGrade.Level == bonusData.Grade + 1)
            {
                imageOwned.gameObject.SetActive(false);
                imageLock.gameObject.SetActive(false);

                // When the price is null, the buy button keeps whatever active state it had
                // before.
                if (priceInfo != null)
                {
                    // The price view is created once under buttonContextPlacer. Later refreshes
                    // update it in place through a cast to ItemPriceView.
                    if (buttonBuyItem == null)
                    {
                        buttonBuyItem = CreateButtonBuy(priceInfo, Payer, buttonContextPlacer);
                    }
                    else
                    {
                        ((ItemPriceView)buttonBuyItem).UpdateItem(priceInfo);
                    }

                    buttonBuy.gameObject.SetActive(true);

                    // The button can be clicked only while the payer passes the price check.
                    // Resource changes retrigger this branch.
                    if (priceInfo.Check(Payer))
                    {
                        buttonBuy.interactable = true;
                    }
                    else
                    {
                        buttonBuy.interactable = false;
                    }
                }
            }
            else
            {
                buttonBuy.gameObject.SetActive(false);
                imageLock.gameObject.SetActive(true);
                imageOwned.gameObject.SetActive(false);
            }
        }

        private void TweenBuyButton()
        {
            // The click does not buy right away; OnBuyClick is handed to the scale tween as the
            // action to run.
            buttonBuy.transform.TweenScale(OnBuyClick);
        }

        void OnBuyClick()
        {
            // The price is checked again at click time, because funds may have changed since the
            // button was drawn.
            if (priceInfo.Check(Payer))
            {
                Reaction(StaticType.UI, Message.ItemShopBuy, ReferenceType.PermatentBonuses, bonusData.ReferenceId);
            }
            else
            {
                // When the payer cannot afford the grade, the click opens the exchange window
                // supplied at Initialize instead of buying.
                OpenExchangeWindow();
            }
        }

        public void Move(int index)
        {
        }
    }
}
