/*
 * Store window whose buttons depend on the page passed when it is shown: coming from Order only
 * the auto button appears, otherwise only cancel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowStore : Window
    {
        [SerializeField] private Button autoButton;
        [SerializeField] private Button cancelButton;

        protected override void AfterShow(params object[] parameters)
        {
            Page page = parameters.Get<Page>(0);

            if (autoButton != null)
                autoButton.gameObject.SetActive(page == Page.Order);
            
            if (cancelButton != null)
                cancelButton.gameObject.SetActive(page != Page.Order);

            // Subscribe runs on every show, so it removes each listener before adding it again,
            // keeping one listener per button however often the window is shown.
            Subscribe();
            
            base.AfterShow(parameters);
        }

        protected override void OnDestroy()
        {
            // Listeners are removed before the base teardown; a missing button reference is
            // skipped.
            UnSubscribe();
            
            base.OnDestroy();
        }

        private void UnSubscribe()
        {
            if (autoButton != null)
                autoButton.onClick.RemoveListener(OnAutoButtonClick);
            
            if (cancelButton != null)
                cancelButton.onClick.RemoveListener(OnCancelClick);
        }

        private void Subscribe()
        {
            if (autoButton != null)
            {
                autoButton.onClick.RemoveListener(OnAutoButtonClick);
                autoButton.onClick.AddListener(OnAutoButtonClick);
            }

            if (cancelButton != null)
            {
                cancelButton.onClick.RemoveListener(OnCancelClick);
                cancelButton.onClick.AddListener(OnCancelClick);
            }
        }

        private void OnCancelClick()
        {
            
        }

        private void OnAutoButtonClick()
        {
            
        }
    }
}
