/*
 * Shows a congratulation window with a translated description and an icon loaded from a resource
 * path, then closes itself after a delay. AfterShow reads the icon path, description, origin page
 * and an optional close delay from its parameters. The origin page is kept only when
 * canReturnToPages lists it; otherwise it becomes Page.Main. The exit button plays a sound and a
 * scale tween, and when the tween finishes the window either closes or asks the UI to switch back
 * to the origin page.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;
using TMPro;

namespace CyreLor {
    public class WindowNewDepartmentCongratulateMergeGame : Window {
        #region Components
        [SerializeField]
        private Button btnExit = null;
        [Space(20)]
        [SerializeField]
        private TextMeshProUGUI txtUpgradeDescription = null;
        [SerializeField]
        private Image imgUpgradeIcon = null;
        #endregion Components
        #region Collections

        /// <summary>
        /// Default close delay, used when the delay from the parameters is not positive.
        /// </summary>
        [SerializeField]
        private int timeToHide = 3;
        [SerializeField] [SoundMixerSelector(SoundMixer.UI)]
        private int soundOnExitClick = 12;
        /// <summary>
        /// Must be assigned in the inspector: the loop in AfterShow iterates it without a null
        /// check.
        /// </summary>
        [SerializeField]
        private Page[] canReturnToPages = null;
        private string iconPath = "";
        private string descriptionText = "";
        private Page fromPage = Page.Main;
        #endregion Collections

        protected override void Awake() {
            base.Awake();
            if (btnExit != null) btnExit.onClick.AddListener(OnTweenReaction);
        }

        protected override void AfterShow(params object[] parameters) {
            base.AfterShow(parameters);

            //parameters[0] - iconPath
            iconPath = parameters.Get<string>(0);

            //parameters[1] - descriptionText
            descriptionText = parameters.Get<string>(1);

            fromPage = parameters.Get<Page>(1);

            bool noPages = false;
            foreach (var page in canReturnToPages) {
                if (fromPage == page) {
                    noPages = true;
                    break;
                }
            }

            // noPages is true when the origin page is listed, so only an unlisted page falls back
            // to Main.
            if (!noPages) {
                fromPage = Page.Main;
            }

            UpdateInfo();

            // A positive int read from parameter slot 0 overrides timeToHide; 0 or a negative
            // value keeps the default of 3.
            var changeTimeCloseTime = parameters.Get<int>(0);
            Close(changeTimeCloseTime > 0 ? changeTimeCloseTime : timeToHide);
        }

        /// <summary>
        /// The page change waits for the tween's completion callback, so the button animation plays
        /// before anything happens.
        /// </summary>
        private void OnTweenReaction() {
            if (btnExit != null)
                btnExit.gameObject.transform.TweenScale(OnExitReaction);

            ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(soundOnExitClick);
        }

        private void OnExitReaction() {
            if (fromPage == Page.Main) {
                Close();
                return;
            }
            ((ISubscriber)ExtensionsBase.Instance(StaticType.UI)).Reaction(Message.SetPage, fromPage);
        }

        private void UpdateInfo() {
            if (txtUpgradeDescription != null) {
                txtUpgradeDescription.text = descriptionText.Translate();
            }
            if (imgUpgradeIcon != null) {
                // The icon is replaced only when the sprite loads, so a bad path keeps the current
                // sprite.
                var sprite = ResourcesLoader.Load<Sprite>(iconPath);
                if (sprite != null) {
                    imgUpgradeIcon.sprite = sprite;
                }
            }
        }
    }
}
