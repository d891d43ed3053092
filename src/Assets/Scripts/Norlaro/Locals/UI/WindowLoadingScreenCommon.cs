/*
 * Drives the shared loading window. Progress messages update an optional slider, percent text and
 * fill image, and a loaded profile moves on to the next page. Before leaving, it looks up the
 * privacy bool and shows the privacy page while that bool is false; agreeing sets it true and
 * retries. Otherwise it requests the configured start page, which is Base by default.
 */
using CyreLor;
using CyreLor.ATTRIBUTES;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.COMMON
{
    public class WindowLoadingScreen : Window
    {
        [SerializeField]
        [ReferenceSelector(ReferenceType.Bools)]
        protected string dataPrivacyBoolId = "bools.privacyPolicy";

        [SerializeField]
        protected Slider loadingProgressSlider;
        [SerializeField]
        protected Image fillImage;
        [SerializeField]
        protected TextMeshProUGUI percentText;

        [SerializeField]
        protected RateUsHelperMergeGames rateUsHelper;
        [SerializeField]
        protected Page startPage = Page.Base;

        protected DataBool dataPrivacyPolicy;
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.LoadingProgress:
                    LoadingProgress(parameters.Get<float>(0));
                    break;
                case Message.ProfileLoaded:
                    ToNext();
                    break;
                case Message.PrivatePolicyAgreed:
                    // Relies on dataPrivacyPolicy having been fetched by an earlier ToNext; after
                    // Set(true), the repeated ToNext passes the privacy check and requests
                    // startPage.
                    dataPrivacyPolicy.Set(true);
                    ToNext();
                    break;
            }
        }
        [SerializeField]
        private Image backImage;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (backImage != null)
            {
                backImage.sprite = null;
            }
        }

        protected virtual void LoadingProgress(float progress)
        {
            if (loadingProgressSlider != null)
            {
                loadingProgressSlider.value = progress;
            }
            if(percentText != null)
            {
                // Truncates rather than rounds: progress 0.456 becomes 45.6, is cast to 45 and
                // shows as "45", with no percent sign.
                percentText.text = ((int)(progress * 100f)).ToString();
            }
            if(fillImage != null)
            {
                fillImage.fillAmount = progress;
            }
        }

        protected virtual void ToNext()
        {
            Debug.LogFormat("next");

            // Fetched again on every call, so each check reads the currently stored bool.
            dataPrivacyPolicy = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, dataPrivacyBoolId);


            // A missing bool (null) skips the privacy step and goes straight to startPage.
            if (dataPrivacyPolicy != null && !dataPrivacyPolicy.Value)
            {
                Event(Message.RequestPage, Page.PrivacyPolicy);
                return;
            }
            Debug.LogFormat("call startPage {0}", startPage);
            Event(Message.RequestPage, startPage);
        }
    }
}
