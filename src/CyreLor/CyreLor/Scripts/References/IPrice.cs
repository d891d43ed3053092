namespace CyreLor {
    /// <summary>
    /// Цена или награда: проверка, оплата, сумма.
    /// </summary>
    public interface IPrice {
        double GetAmount(IPayer payer, long count = 1);

        string GetAmountString(IPayer payer);

        bool Check(IPayer payer, long count = 1);

        bool Pay(IPayer payer, System.Action<bool> callback = null, long count = 1);
    }
}
