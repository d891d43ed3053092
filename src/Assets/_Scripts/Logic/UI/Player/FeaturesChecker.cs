/*
 * Shows or hides an object depending on whether a data feature is opened for the current payer.
 * The first time the feature opens, it queues a congratulation page carrying the feature's icon
 * and name. Awake looks the feature up and, unless it is already marked shown, subscribes to its
 * changes. OnChanged then marks it shown and detaches itself, so the congratulation is requested
 * once.
 */
namespace CyreLor.UI
{
    using UnityEngine;

    public class FeatureChecker : UIBase
    {
        #region SerializedFields
        [SerializeField] protected GameObject gameObjectActivate;
        [SerializeField] protected string dataId = "features.randomBonuses";
        #endregion SerializedFields

        #region PrivateFields
        protected DataFeature dataFeature;
        protected DataUnitMerge dataUnit;
        #endregion PrivateFields

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            dataFeature = GetData<DataFeature>(ReferenceType.Features, dataId);

            if (dataFeature != null)
            {
                // If the feature is already marked shown, nothing is subscribed and
                // gameObjectActivate keeps whatever active state it had in the scene.
                if (!dataFeature.Show)
                {
                    dataFeature.Subscribe();
                    dataFeature.OnChangedItem += OnChanged;
                    // Applies the current state at once instead of waiting for the first change
                    // event.
                    OnChanged();
                }
            }
        }

        protected virtual void OnDestroy()
        {
            if (dataFeature != null)
            {
                // Removing a delegate that OnChanged has already detached is a no-op, so this is
                // fine after the congratulation has fired.
                dataFeature.OnChangedItem -= OnChanged;
            }
        }
        #endregion MonoBehaviour

        #region Methods
        private void OnChanged()
        {
            bool show = dataFeature.Opened(Payer);
            gameObjectActivate.SetActive(show);

            // The Show check limits the congratulation to one request. SetShow records it, and
            // unsubscribing means later changes no longer toggle the object.
            if (show && !dataFeature.Show)
            {
                Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage,
                    false, new object[] { Page.CongratulationFeature, dataFeature.Reference.Icon, dataFeature.Reference.Name });
                dataFeature.SetShow();
                dataFeature.OnChangedItem -= OnChanged;
            }
        }
        #endregion Methods
    }
}
