/*
 * Displays a new-season announcement. Its icon is loaded as a Sprite from the icon path of the
 * DataPurchase passed as the first show parameter. The try button logs an error and closes the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyreLor;
using CyreLor.UI;
using static UnityEngine.UI.HorizontalLayoutGroup;

namespace CyreLor.CROWD
{
    public class WindowNewSeason : Window
    {
        [SerializeField] private Image seasonIcon;
        [SerializeField] private Button tryButton;

        /// <summary>
        /// Replaced on every show. When it is null, the icon is left as it is.
        /// </summary>
        private DataPurchase purchase;

        private void OnTweenTryButton()
        {
            OnTryClick();
        }

        private void OnTryClick()
        {
            Debug.LogError("Try button of New Season Not Implemented");

            this.Close();
        }

        protected override void Awake()
        {
            base.Awake();
            // Clicks go to OnTweenTryButton, which calls OnTryClick directly without a tween.
            if (tryButton != null)
            {
                tryButton.onClick.AddListener(OnTweenTryButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            this.purchase = parameters.Get<DataPurchase>(0);

            UpdateData();
        }

        private void UpdateData()
        {
            if (purchase != null && seasonIcon != null)
            {
                var iconCurrent = ResourcesLoader.Load<Sprite>(purchase.Reference.Icon);

                // A failed load keeps the sprite already on the image instead of clearing it.
                if (iconCurrent != null)
                {
                    seasonIcon.sprite = iconCurrent;
                }
            }
        }
    }
}
