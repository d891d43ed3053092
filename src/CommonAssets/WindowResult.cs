/*
 * Builds the end-of-match result screen. AfterShow receives the ordered player list, and UpdateTop
 * rebuilds one rating row per player, finds the local player and its two rewards, plays a win or
 * lose sound, and counts first places in the daily and total win counters. The single-reward
 * button closes straight away. The double-reward button asks the stats reward to pay out with the
 * doubled option and a completion callback. Close grants the stored rewards and sends the hangar
 * message with the rewarded flag.
 */
using System.Collections.Generic;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
	public class WindowResult : Window
	{
		[SerializeField] private RectTransform playersTopPlacer;
		[SerializeField] private Button buttonDoubleReward;
		[SerializeField] private Button buttonSingleReward;
		[SerializeField] private TextMeshProUGUI rewardAmountText;
		[SerializeField] private Image rewardIcon;
		[SerializeField] private TextMeshProUGUI getRewardText;
		[SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int winSound = -1;
        [SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int loseSound = -1;
		[SerializeField, Space] private string dataPurchaseOfferId = "zalrarel.citygangs.offers.ironman";
		[SerializeField] private string dataWinDailyId = "longs.wins.daily";
		[SerializeField] private string dataWinsId = "longs.wins";
		private DataLong dataWinsDaily;
		private DataLong dataWins;
        [SerializeField]
        private ReferencePriceAds priceShopCloseAds;
        private List<PlayerCrowd> players;
        private List<ItemTopRating> members;
		private PlayerCrowd ourPlayer;
		private DataLong dataWinsContinuous;
		private bool rewarded;
		private ReferenceRewardStats reward;
		private ReferenceRewardPlace rewardPlace;

        protected override void Awake()
		{
			base.Awake();
            buttonSingleReward.onClick.AddListener(OnSingleRewardClick);
            buttonDoubleReward.onClick.AddListener(OnTweenDoubleReward);
			if(getRewardText)
			{
				getRewardText.text = "c_get_extra_reward_caption".Translate();
            }
        }

        /// <summary>
        /// Messages that reach the window while it is visible are dropped before the base handler
        /// runs.
        /// </summary>
        public override void Reaction(Message message, params object[] parameters)
		{
			if(onScreen)
			{
				return;
			}
			base.Reaction(message, parameters);
		}

        private void OnSingleRewardClick()
        {
            buttonSingleReward.transform.TweenScale(OnSingleRewardTween);

        }
        private void OnTweenDoubleReward()
        {
            buttonDoubleReward.transform.TweenScale(OnDoubleRewardClick);
        }

		/// <summary>
		/// Sets rewarded whatever the outcome. On success it grants the place reward and closes; on
		/// failure it shows the no-video warning and leaves the window open.
		/// </summary>
		private void OnCompleteReward(bool result)
		{
			rewarded = true;

			if(result)
			{
				if (rewardPlace != null)
				{
					rewardPlace.Get(Payer);
				}
				Close();
			}
			else
			{
				ShowMessageUnabailable();
			}
		}
		
		private void ShowMessageUnabailable()
		{
            Event(Message.ShowWarning, "warning_text_no_video".Translate(), 2);
		}

		public override void Close(float timeout = -1)
		{
			if(reward != null)
			{
				reward.Get(Payer);
            }
            else
            {
                Debug.LogError("OUR PLAYER IS NULL");
            }
            if (rewardPlace != null)
			{
				rewardPlace.Get(Payer);
			}
			else
			{
				Debug.LogError("OUR PLAYER IS NULL");
			}
			UI.Reaction(Message.ToHangar, rewarded);
			base.Close(timeout);
		}

        /// <summary>
        /// A false return from Get counts as an immediate failure, so the warning shows without
        /// waiting for the callback.
        /// </summary>
        private void OnDoubleRewardClick()
        {
            if(!reward.Get(Payer, true, OnCompleteReward))
            {
                OnCompleteReward(false);
            }
        }

		public void  OnSingleRewardTween()
		{
			Close();
		}

        protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			this.players = parameters.Get<List<PlayerCrowd>>(0);
			this.UpdateTop();
		}

        private void UpdateTop()
		{
			// Destroys the rows from any earlier show before building new ones, so re-showing does
			// not duplicate entries.
			if (members == null)
			{
				members = new List<ItemTopRating>();
			}
			else
			{
				foreach (ItemTopRating member in members)
				{
					member.DestroySelf();
				}
				members.Clear();
		    }
            if (players != null)
            {
				for (int i = 0; i < players.Count; i++)
				{
					if (players[i].IsMine)
					{
						this.ourPlayer = players[i];
						reward = ourPlayer.Reward;
						this.rewardPlace = ourPlayer.RewardPlace;
					}
					// Rows are created under playersTopPlacer in list order with a 1-based rank,
					// so the list order sets the displayed placing.
					members.Add(UIItemType.ItemTopRating.Create<ItemTopRating>(playersTopPlacer, players[i], (i + 1)));
				}

				if (ourPlayer != null)
				{
					// Positions 1 to 3 play the win sound and any higher position plays the lose
					// sound. Only position 1 or lower also increments the daily and total win
					// counters; for example, position 2 gets the win sound but leaves the counters
					// unchanged.
					if (ourPlayer.Position <= 3)
					{
						StaticType.Sounds.Instance<ISounds>().Play(winSound);
                        if (ourPlayer.Position <= 1)
						{
							// Each win counter is looked up once and kept in its field for later
							// shows.
							if(dataWinsDaily == null)
							{
								dataWinsDaily = ReferenceType.Longs.GetData<DataLong>(dataWinDailyId);
							}
							dataWinsDaily.Increment(1);
                            if (dataWins == null)
                            {
                                dataWins = ReferenceType.Longs.GetData<DataLong>(dataWinsId);
                            }
							dataWins.Increment(1);
                        }
					}
					else
					{
                        StaticType.Sounds.Instance<ISounds>().Play(loseSound);
                    }
				}
			}
		}
		
    }
}
