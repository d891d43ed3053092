/*
 * Adapts four kinds of shop entry into one shop item with a price, name, icon, ID and
 * affordability state: a bonus at a given grade, an action, a time warp, or a real-money purchase.
 * Each constructor fills the property that matches its source and leaves the others null, and the
 * Is flags and Buy dispatch on whichever one is set. Buy first sends gem prices to a confirmation
 * page, raises a popup for prices not in money, and bumps shop counters for gold and seeds. It
 * then hands the purchase to the wrapped data object.
 */
using System;
using CyreLor.UI.FARM;

namespace CyreLor.FARM
{
    public class ShopItemData : IShopItemData
    {
        public Data Data { get; }

        public DataTimeWarp TimeWarp { get; private set; }
        public DataAction Action { get; private set; }
        public DataBonusFarm Bonus { get; private set; }
        public ReferenceBonusGrade Grade { get; private set; }
        public DataResource Resource { get; private set; }
        public DataPlant Plant { get; private set; }
        public DataPurchase Purchase { get; private set; }
        public string Name { get; private set; }

        public string ResourceID { get; private set; }
        public ReferencePriceResource Price { get; private set; }
        public string ID { get; private set; }
        /// <summary>
        /// Affordable when the balance is at least the price, so a price of 50 against a balance of
        /// 50 counts as affordable.
        /// </summary>
        public bool EnoughMoney => Price.Amount <= Resource.Value;
        public bool IsBonus => Bonus != null;
        public bool IsAction => Action != null;
        public bool IsTimeWarp => TimeWarp != null;
        public bool IsPurchase => Purchase != null;
        /// <summary>
        /// Reading this changes state. It returns true only on the first read after affordability
        /// turns from false to true, then false until the item becomes unaffordable again and is
        /// re-armed.
        /// </summary>
        public bool JustGotMoney
        {
            get
            {
                if(EnoughMoney && !enoughMoneyPrevious)
                {
                    enoughMoneyPrevious = true;
                    return true;
                }
                else if(!EnoughMoney)
                {
                    enoughMoneyPrevious = false;
                }
                return false;
            }
        }

        public string Icon
        {
            get
            {
                string result = "";
                if (IsBonus)
                {
                    result = Bonus.Reference.Icon;
                    // A slot-attached bonus with no icon of its own falls back to the icon of the
                    // plant in its slot.
                    if(result.IsNullOrEmpty() && Plant != null)
                    {
                        result = Plant.Reference.Icon;
                    }
                }else
                {
                    // Non-bonus entries take the icon from their reference, which is cast to
                    // ReferenceIcon.
                    result = ((ReferenceIcon)Data.Reference).Icon;
                }
                return result;
            }
        }


        /// <summary>
        /// The last affordability seen by JustGotMoney. The constructors seed it so that an item
        /// affordable from the start does not report a change.
        /// </summary>
        private bool enoughMoneyPrevious;
        public ShopItemData(DataBonusFarm bonus, ReferenceBonusGrade grade)
        {
            Data = bonus;
            Bonus = bonus;
            Grade = grade;
            Price = grade.Price;
            Name = Bonus.Reference.Name;
            if (Bonus.Reference.SlotAttachment)
            {
                // The slot is looked up by prefixing the bonus's slot group with "slot.".
                Plant = ExtensionsBase.GetData<DataSlotFarm>(ReferenceType.Slots, "slot." + Bonus.Reference.SlotGroup).DataPlant;
            }
            ResourceID = grade.Price.ResourceId;
            Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, ResourceID);
            // Combines reference and grade, so one bonus at two grades gives two distinct items;
            // reference x at grade g gives x_g.
            ID = bonus.ReferenceId + "_" + grade.Id;
            enoughMoneyPrevious = EnoughMoney;
        }

        public ShopItemData(DataAction data)
        {
            Data = data;
            Action = data;
            Price = data.Reference.Price;
            Name = Action.Reference.Name;
            Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, data.Reference.Price.ResourceId);
            // Prefixes keep action, time warp and purchase IDs apart from each other and from
            // bonus IDs, even when reference ids match.
            ID = "action_" + data.ReferenceId;
            enoughMoneyPrevious = EnoughMoney;
        }

        public ShopItemData(DataTimeWarp data)
        {
            Data = data;
            TimeWarp = data;
            Price = data.Reference.Price;
            Name = data.Reference.Name;
            Resource = ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, data.Reference.Price.ResourceId);
            ID = "timeWarp_" + data.ReferenceId;
            enoughMoneyPrevious = EnoughMoney;
        }

        public ShopItemData(DataPurchase data)
        {
            Data = data;
            Purchase = data;
            // Purchases get a price built here, in the money resource and set to the reference's
            // base cost; no Resource is looked up.
            Price = new ReferencePriceResource();
            Price.Amount = data.Reference.BaseCost;
            Price.ResourceId = "resources.money";
            Name = data.Reference.Name;
            ID = "purchase_" + data.ReferenceId;
        }

        public void Buy(IPayer payer, bool confirmed = false)
        {
            // Gem purchases are diverted to a confirmation page, which receives this item, unless
            // Buy is called with confirmed set.
            if(!confirmed && Resource != null && Resource.ReferenceId == "resources.gems")
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.PurchaseConfirm, Page.Shop, this);
                return;
            }
            // Money prices, which are the ones built for purchases, skip the popup.
            if (Price.ResourceId != "resources.money")
            {
                ExtensionsBase.Reaction(StaticType.UI, Message.NewPopup, CyreLor.UI.FARM.PopupType.Purchase, Resource.ReferenceId);
            }
            // Gold and seed purchases each add one to their own shop counter resource.
            switch (Price.ResourceId)
            {
                case "resources.gold":
                    ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.shopGold").Increment(1);
                    break;
                case "resources.seeds":
                    ExtensionsBase.GetData<DataResource>(ReferenceType.Resources, "resources.shopSeeds").Increment(1);
                    break;
            }
            // Dispatches in the order bonus, action, time warp; an item with none of these set is
            // treated as a purchase.
            if (IsBonus)
            {
                Bonus.Buy(payer);
                return;
            }
            if (IsAction)
            {
                Action.Buy(payer);
                return;
            }
            if (IsTimeWarp)
            {
                TimeWarp.Buy(payer);
                return;
            }
            Purchase.Buy();
        }
    }
}
