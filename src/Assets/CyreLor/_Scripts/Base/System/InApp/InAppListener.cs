/*
 * Bridges Unity IAP and the game's purchase data. Start subscribes to profile and UI messages, and
 * the product catalog is built from DataPurchases once ProfileLoaded arrives. The controller and
 * extensions are stored when the store reports success, and BuyPurchase works only after that.
 * ProcessPurchase credits a validated transaction through DataPurchase.Final and analytics, and
 * confirms every transaction as complete whether or not it validated.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace CyreLor
{
    /// <summary>
    /// Покупки за деньги (Unity IAP): после загрузки профиля регистрирует товары ReferenceType.Purchases,
    /// раздаёт им цены магазина; оплаченная покупка засчитывается своей DataPurchase.
    /// Восстановление покупок - по Message.RestoreTransactions от UI.
    /// </summary>
    public class InAppListener : StaticBehaviour, IInAppListener, IStoreListener
    {
        private IStoreController controller;
        private IExtensionProvider extensions;

        public override StaticType StaticType => StaticType.InAppListener;

        public void BuyPurchase(string id)
        {
            // Covers calls made before OnInitialized has run; the purchase is logged and dropped
            // instead of throwing.
            if (controller == null)
            {
                Debug.LogErrorFormat("InApp: store is not initialized, can't buy '{0}'", id);
                return;
            }
            controller.InitiatePurchase(id);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.ProfileLoaded:
                    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                    foreach (var purchase in ReferenceType.Purchases.GetDatas<DataPurchases>().Items)
                        builder.AddProduct(purchase.ReferenceId, ProductType.Consumable);
                    // Initialization finishes later, through OnInitialized on this listener.
                    UnityPurchasing.Initialize(this, builder);
                    break;
                case Message.RestoreTransactions:
                    // The restore result is only logged here.
                    extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.LogFormat("InApp: restore transactions: {0}", result));
                    break;
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
            foreach (var product in controller.products.all)
                ReferenceType.Purchases.GetData<DataPurchase>(product.definition.id).SetInfo(new InAppItem(product));
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var product = e.purchasedProduct;
            var item = new InAppItem(product);
            var analytics = StaticType.Analytics.Instance<IAnalytics>();
            // Transactions that fail validation are not credited or reported.
            if (analytics.Validate(item))
            {
                ReferenceType.Purchases.GetData<DataPurchase>(product.definition.id).Final(Payer, product.transactionID);
                analytics.SendPurchase(item);
            }
            // Complete is returned in both cases, so the store does not deliver the transaction
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // A failed purchase is only logged; no game data changes.
            Debug.LogErrorFormat("InApp: purchase '{0}' failed: {1}", product.definition.id, reason);
        }

        private void Start()
        {
            StaticType.ProfileCommon.AddSubscriber(this);
            StaticType.UI.AddSubscriber(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.ProfileCommon.RemoveSubscriber(this);
            StaticType.UI.RemoveSubscriber(this);
        }
    }
}
