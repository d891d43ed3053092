/*
 * Settings window whose buttons send requests as messages. Awake attaches a listener to each
 * assigned button. That listener plays a scale tween on the button and hands TweenScale a
 * callback, and the callback raises the matching login, leaderboard, achievement or
 * restore-transactions message through Event. AfterShow copies a page from parameter 1 into
 * pageOnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;
using CyreLor.UI;

namespace CyreLor.HERO
{
    public class WindowSettingsFlappyHero : Window
    {

        [SerializeField]
        private Button signInButton;

        [SerializeField]
        private Button leaderBoardButton;

        [SerializeField]
        private Button achievmentButton;

        [SerializeField]
        private Button restorePurchaseButton;

        /// <summary>
        /// The message is not sent from the click itself but from the callback given to TweenScale
        /// as onClickCB.
        /// </summary>
        private void OnTweenRestorePurchaseButton()
        {
            restorePurchaseButton.transform.TweenScale(onClickCB: OnRestorePurchaseClick);
        }

        private void OnRestorePurchaseClick()
        {
            Event(Message.RestoreTransactions);
        }

        private void OnTweenAchievmentButton()
        {
            achievmentButton.transform.TweenScale(onClickCB: OnAchievmentClick);
        }

        private void OnAchievmentClick()
        {
            Event(Message.RequestAchievment);
        }

        private void OnTweenSignInButton()
        {
            signInButton.transform.TweenScale(onClickCB: OnSignInClick);
        }

        private void OnSignInClick()
        {
            Event(Message.RequestLogin);
        }

        private void OnTweenLeaderBoardButton()
        {
            leaderBoardButton.transform.TweenScale(onClickCB: OnLeaderBoardClick);
        }

        private void OnLeaderBoardClick()
        {
            Event(Message.RequestLeaderboard);
        }

        protected override void Awake()
        {
            base.Awake();
            // Each button is optional; an unassigned button gets no listener, so its message
            // cannot be raised from this window.
            if (signInButton != null)
            {
                signInButton.onClick.AddListener(OnTweenSignInButton);
            }
            
            if (leaderBoardButton != null)
            {
                leaderBoardButton.onClick.AddListener(OnTweenLeaderBoardButton);
            }

            if (achievmentButton != null)
            {
                achievmentButton.onClick.AddListener(OnTweenAchievmentButton);
            }

            if (restorePurchaseButton != null)
            {
                restorePurchaseButton.onClick.AddListener(OnTweenRestorePurchaseButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            Page page = parameters.Get<Page>(1);
            // Page.Invalid leaves pageOnClose unchanged, so only an explicit page in parameter 1
            // changes it.
            if (page != Page.Invalid)
            {
                pageOnClose = page;
            }
            UpdateData();
        }

        private void UpdateData()
        {
        }
    }
}
