/*
 * Declares what ReferenceActionBase.Price exposes: display data, plus checks and payments made
 * against an IPayer and scaled by a count that defaults to 1.
 */
namespace CyreLor {
    /// <summary>
    /// Цена или награда: проверка, оплата, сумма.
    /// </summary>
    public interface IPrice {
        string Id { get; }

        string Icon { get; }

        string TextLeft { get; }

        string TextRight { get; }

        UnityEngine.Color Color { get; }

        string ResourceId { get; }

        string GetIcon(string type, string quality = "");

        long GetMaximumCount(IPayer payer);

        double GetAmount(IPayer payer, long count = 1);

        string GetAmountString(IPayer payer);

        bool Check(IPayer payer, long count = 1);

        bool Pay(IPayer payer, System.Action<bool> callback = null, long count = 1);
    }
}
