/*
 * Adds a caption with the player's place in a top list to the feature check. Awake runs the
 * feature logic first, then looks up the DataTop by id and refreshes the caption on each change.
 * OnDestroy unsubscribes both handlers, base first.
 */
namespace CyreLor.UI
{
    using TMPro;
    using UnityEngine;

    public class TopChecker : FeatureChecker
    {
        #region SerializedFields
        [SerializeField] private TextMeshProUGUI   captionText;
        [SerializeField] private string            dataTopId = "tops.earnings";
        #endregion SerializedFields

        #region PrivateFields
        private DataTop dataTop;
        #endregion PrivateFields

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            dataTop = GetData<DataTop>(ReferenceType.Tops, dataTopId);

            if (dataTop != null)
            {
                dataTop.OnChangedItem += OnChangedTop;
                OnChangedTop();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (dataTop != null)
            {
                dataTop.OnChangedItem -= OnChangedTop;
            }
        }
        #endregion MonoBehaviour

        #region Methods
        private void OnChangedTop()
        {
            if (dataTop == null)
            {
                return;
            }

            // When the player has not entered the top, the caption is left untouched rather than
            // cleared.
            if (dataTop.Entered)
            {
                // Shows Place + 1, so a Place of 0 displays 1. A negative Place such as -1 fails
                // this check and leaves the previous caption text in place.
                if (dataTop.Place + 1 > 0)
                {
                    captionText.text = (dataTop.Place + 1).ToFormatNumber();
                }
            }
        }
        #endregion Methods
    }
}
