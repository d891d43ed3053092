/*
 * Shows the screen for when the local player has been killed. AfterShow takes the own player and
 * the killer from the parameters, then fills in the position, the killer's nickname and colour,
 * and the reward amounts. Pressing OK tweens the button and then closes. Closing sends the hangar
 * message, grants both of the own player's rewards, calls Final on the player and then closes the
 * base window.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
	public class WindowOwnKilled : Window
	{
		[SerializeField] private TextMeshProUGUI topPositionText;
		[SerializeField] private TextMeshProUGUI killerNickNameText;
		[SerializeField] private TextMeshProUGUI rewardAmountText;
		[SerializeField] private TextMeshProUGUI moneyAmountText;
		[SerializeField] private Image rewardIcon;
		[SerializeField] private Image coloredImage;
		[SerializeField] private Button okButton;     
		private PlayerCrowd killerDataMember;
		private PlayerCrowd ownDataUnit;

		protected override void Awake()
		{
			base.Awake();
			okButton.onClick.AddListener(OnOkClick);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			// Parameter 0 is the own player and parameter 1 the killer; UpdateData reads both.
			ownDataUnit = parameters.Get<PlayerCrowd>(0);
			killerDataMember = parameters.Get<PlayerCrowd>(1);
			UpdateData();
		}

		private void OnOkClick()
		{
			okButton.transform.TweenScale(OnGet);
		}

		private void OnGet()
		{
			Close();
		}

		/// <summary>
		/// Every close path, the OK button included, grants Reward and RewardPlace and calls Final,
		/// so each call to Close hands out the rewards.
		/// </summary>
		public override void Close(float timeout = -1)
		{
			UI.Reaction(Message.ToHangar);
			ownDataUnit.Reward.Get(Payer);
			ownDataUnit.RewardPlace.Get(Payer);
			ownDataUnit.Final();
			base.Close(timeout);
		}

		private void UpdateData()
		{
			if(topPositionText != null)
			{
				topPositionText.text = ownDataUnit.Position.ToString();
			}
			if(killerNickNameText != null)
			{
				killerNickNameText.text = killerDataMember.Nick;
				killerNickNameText.color = killerDataMember.Color;
			}
			if(coloredImage != null)
            {
				coloredImage.color = killerDataMember.Color;
			}

			if(rewardAmountText != null)
			{
				rewardAmountText.text = ownDataUnit.RewardPlace.GetAmountString(Payer);
			}

			if (moneyAmountText != null)
			{
				moneyAmountText.text = ownDataUnit.Reward.GetAmountString(Payer);
			}
		}
	}
}
