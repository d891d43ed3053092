/*
 * Window that announces a tournament reward for the place stored in DataTop. AfterShow finds the
 * reward for RewardPlace and closes at once if there is none; otherwise it shows the tournament
 * name, the place, the amount and the place colors. After a scale tween, the OK button pays the
 * reward and resets the tournament state, then sends it and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowTournamentReward : Window
    {
        [SerializeField] private TextMeshProUGUI tournamentText;
        [SerializeField] private TextMeshProUGUI placeText;
        [SerializeField] private TextMeshProUGUI rewardText;

        [SerializeField] private Image imageMain;
        [SerializeField] private Button okButton;

        [SerializeField] private Image imageShadow;

        [SerializeField] List<Color> mainColors;
        [SerializeField] List<Color> shadowColors;

        DataTop dataTop;
        ReferenceRewardPlace reward;

        protected override void Awake()
        {
            base.Awake();
            okButton.onClick.AddListener(OnOkClick);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            dataTop = parameters.Get<DataTop>(0);

            reward = dataTop.Reference.Rewards.GetByPlace(dataTop.RewardPlace);

            if (reward == null)
            {
                Close(-1);
                return;
            }

            UpdateInfo();
        }

        private void UpdateInfo()
        {
            string place = "label_place".Translate().StringFormat(dataTop.RewardPlace);

            placeText.text = place;
            tournamentText.text = dataTop.Reference.Id.Translate();
            rewardText.text = reward.GetAmountString(Payer);
            // Place 1 takes the first color, and places beyond the end of the list use its last
            // entry: with three colors, place 5 uses index 2.
            imageMain.color = mainColors[Mathf.Min((int)dataTop.RewardPlace - 1, mainColors.Count - 1)];
            imageShadow.color = shadowColors[Mathf.Min((int)dataTop.RewardPlace - 1, shadowColors.Count - 1)];
        }

        private void OnOkClick()
        {
            okButton.transform.TweenScale(() =>
            {
                // The reward is paid before RewardPlace is set to -1, the score is reset and
                // LastPlace is zeroed; Send runs after all of these.
                reward.Pay(Payer);
                dataTop.RewardPlace = -1;
                dataTop.Reference.DataScore.Reset();
                dataTop.LastPlace = 0;
				dataTop.Send();
				Close(-1);
            }, TweenMode.PingPong, 1);
        }
    }
}
