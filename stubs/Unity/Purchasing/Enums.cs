// Stand-in for Unity IAP's (UnityEngine.Purchasing) enums: product types and the store's answers.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable    }

    public enum PurchaseProcessingResult
    {
        Complete    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable    }
}
