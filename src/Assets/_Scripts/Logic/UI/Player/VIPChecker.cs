/*
 * Keeps a configured object active only while the VIP purchase has a count of zero or less, and
 * updates it whenever that purchase changes. The purchase is looked up and subscribed in Awake and
 * unsubscribed in OnDestroy. If the purchase is not found, the object keeps its scene state.
 */
namespace CyreLor.UI
{
    using UnityEngine;

    public class VIPChecker : UIBase
    {
        #region SerializedFields
        [SerializeField] protected GameObject gameObjectActivate;
        [SerializeField] private string vipPurchaseId = "zalrarel.mergeship.purchases.vip";
        #endregion SerializedFields

        #region PrivateFields
        private DataPurchase dataPurchase;
        #endregion PrivateFields

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            
            if (dataPurchase == null)
            {
                dataPurchase = GetData<DataPurchase>(ReferenceType.Purchases, vipPurchaseId);
            }

            if (dataPurchase != null)
            {
                dataPurchase.OnChangedItem += OnChanged;
                OnChanged();
            }
        }

        private void OnDestroy()
        {
            if (dataPurchase != null)
            {
                dataPurchase.OnChangedItem -= OnChanged;
            }
        }
        #endregion MonoBehaviour

        #region Methods
        private void OnChanged()
        {
            // Any count above zero hides the object.
            gameObjectActivate.SetActive(dataPurchase.Count <= 0);
        }
        #endregion Methods
    }
}
