namespace CyreLor
{
    /// <summary>
    /// Покупки за деньги через магазин платформы.
    /// </summary>
    public interface IInAppListener
    {
        void BuyPurchase(string id);
    }
}
