/*
 * A shop entry contract. Every member except Buy is a get-only property, covering data kinds,
 * name, icon, price and boolean state flags.
 */
namespace CyreLor.FARM
{
    public interface IShopItemData
    {
        DataBonusFarm Bonus { get; }
        ReferenceBonusGrade Grade { get; }
        DataAction Action { get; }
        Data Data { get; }
        DataTimeWarp TimeWarp { get; }

        DataResource Resource { get; }

        DataPlant Plant { get; }
        DataPurchase Purchase { get; }

        string ResourceID { get; }
        string Name { get; }

        ReferencePriceResource Price { get; }
        
        string ID { get; }

        bool EnoughMoney { get; }

        bool JustGotMoney { get; }

        bool IsBonus { get; }

        bool IsAction { get; }

        bool IsTimeWarp { get; }

        bool IsPurchase { get; }

        string Icon { get; }

        /// <summary>
        /// The only mutating member. It takes a payer, and confirmed defaults to false when callers
        /// omit it.
        /// </summary>
        void Buy(IPayer payer, bool confirmed = false);
    }
}
