/*
 * Main menu for the traffic game: shows the one-based stage number and the current level's reward
 * amount, refreshing them at Start and whenever the level collection changes, and sends ToBattle
 * from OnDown. OnDestroy removes the change subscription.
 */
using CyreLor.TRAFFIC;
using UnityEngine;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowMainMenuTraffic : Window
	{
		[SerializeField] TMPro.TextMeshProUGUI reward;
		[SerializeField] TMPro.TextMeshProUGUI stage;

		DataLevels dataLevels;

		protected override void Start()
		{
			base.Start();

			dataLevels = ReferenceType.Scenes.GetDatas<DataLevels>();

			if (dataLevels != null)
			{
				dataLevels.OnChangedCollection += OnUpdateLevels;
				OnUpdateLevels();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (dataLevels != null)
			{
				dataLevels.OnChangedCollection -= OnUpdateLevels;
			}
		}

		private void OnUpdateLevels()
		{
			stage.text = string.Format("label_stage".Translate(), dataLevels.Current + 1);
			reward.text = dataLevels.CurrentLevel.Reference.Reward.GetAmount(Payer).ToString();
		}

		public void OnDown()
		{
			UI.Reaction(Message.ToBattle);
		}
	}
}
