/*
 * A loading window that moves a progress slider as loading reports arrive, and picks the next page
 * once the profile loads or the privacy policy is agreed. ToNext reads the stored privacy flag. If
 * the flag exists and is false, the privacy page is requested. Otherwise the base page opens.
 * Then, if the tutorial is complete and offline earnings are above zero, a coroutine waits one
 * frame, runs the rate-us check and requests the offline earning page.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using CyreLor.ATTRIBUTES;

namespace CyreLor.UI
{
	public class WindowLoadingScreen : Window
	{
        [SerializeField]
        [ReferenceSelector(ReferenceType.Bools)] 
        protected string privatePolicyKey = "strings.privatePolicy";

        [SerializeField] protected Slider loadingProgressSlider;
        [SerializeField] protected RateUsHelperMergeGames rateUsHelper;

        private DataBool dataPrivatePolicy;

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            switch (message)
            {
                case Message.ProfileLoaded:
                {
                    ToNext();
                    break;
                }

                case Message.PrivatePolicyAgreed:
                {
                    // dataPrivatePolicy is assigned only in ToNext, so this needs ToNext to have
                    // run earlier, for example on ProfileLoaded.
                    dataPrivatePolicy.Set(true);
                    ToNext();
                    break;
                }

                case Message.LoadingProgress:
                {
                    // Parameter 0 is read as the float progress value.
                    LoadingProgress(parameters.Get<float>(0));
                    break;
                }
            }
        }
       
		protected virtual void LoadingProgress(float progress)
		{
			// The slider is optional; without one, progress reports change nothing.
			if (loadingProgressSlider != null)
			{
				loadingProgressSlider.value = progress;
            }
        }

		private void ToNext()
		{
            dataPrivatePolicy = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, privatePolicyKey);
            if (dataPrivatePolicy != null && !dataPrivatePolicy.Value)
            {
                UI.Reaction(Message.RequestPage, Page.PrivacyPolicy);
            }
            else
            {
                UI.Reaction(Message.RequestPage, Page.Base);

                if (DataTutorial.IsCompleted && ExtensionsBase.GetDatas<DataSlots>(ReferenceType.Slots).GetOfflineEarningValue() > 0)
                {
                    Coroutines.StartStaticCoroutine(this, OfflineEarningRoutine());
                }
            }
        }

        private IEnumerator OfflineEarningRoutine()
        {
            // Yielding null moves the rate-us check and the offline earning request one frame
            // after the base page request.
            yield return null;

            rateUsHelper.Init(Payer);

            UI.Reaction(Message.RequestPage, Page.OfflineEarning);
        }
    }
}
