/*
 * Shows a reward the player has received. It closes either when OK is pressed or after timeCount
 * seconds, then asks the UI for the page stored in pageOnClose. AfterShow reads the reward and an
 * optional return page from its parameters, fills the icon and caption, and starts the countdown
 * coroutine. Any countdown left from an earlier show is stopped first.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor.CROWD
{
    public class WindowsCongratulationReward : Window
    {
        [SerializeField] private Button okButton;

        [SerializeField] private TextMeshProUGUI rewardCaptionText;
        [SerializeField] private Image rewardIcon;

        [Range(1, 59)]
        [SerializeField] private int timeCount = 3;

        /// <summary>
        /// Taken from the first show parameter. When it is null nothing is drawn and no countdown
        /// starts.
        /// </summary>
        private IPrice reward;
        private int counter;
        private Coroutine wait;

        private void OnTweenOkButton()
        {
            OnRewardOk();
        }

        private void OnRewardOk()
        {
            this.Close();

            UI.Reaction(Message.RequestPage, pageOnClose);
        }

        /// <summary>
        /// Counts whole seconds down from timeCount, and the do-while lets at least one second pass
        /// even at the minimum of 1. With timeCount 3, counter goes 2, 1, 0 and the window closes
        /// after three seconds.
        /// </summary>
        private IEnumerator Wait()
        {
            do
            {
                yield return new WaitForSeconds(1);
                counter--;
            }
            while (counter >= 1);

            Close();

            UI.Reaction(Message.RequestPage, pageOnClose);
        }

        protected override void Awake()
        {
            base.Awake();

            if (okButton != null)
            {
                okButton.onClick.AddListener(OnTweenOkButton);
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            this.reward = parameters.Get<IPrice>(0);

            var page = parameters.Get<Page>(1);

            // Page.None leaves the previously stored pageOnClose in place.
            if (page != Page.None)
            {
                pageOnClose = page;
            }

            UpdateData();
        }

        private void UpdateData()
        {
            if (reward != null)
            {
                if (this.rewardIcon != null)
                {
                    var icon = ResourcesLoader.Load<Sprite>(reward.Icon);

                    if (icon != null)
                    {
                        rewardIcon.sprite = icon;
                    }
                }

                if (rewardCaptionText != null && ExtensionsBase.IsNullOrEmpty(reward.TextLeft))
                {
                    Debug.LogError($"reward with id {reward.Id} has empty lefttext. It require to show congratulation captionn!");

                    rewardCaptionText.text = $"caption_you_got".Translate() + " " + reward.TextRight.Translate();
                }

                // Stopping the old coroutine keeps a repeated show from running two countdowns
                // that would each close the window and request a page.
                if (wait != null)
                {
                    StopCoroutine(wait);
                    wait = null;
                }

                counter = timeCount;
                wait = StartCoroutine(Wait());
            }
        }
    }
}
