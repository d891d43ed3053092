/*
 * Displays a rank-up window for the IRank passed as parameter 0. It loads the rank's icon sprite
 * by path through ResourcesLoader and shows the amount of the rank's first reward.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowRankUp : Window
	{
		[SerializeField] private Image rankIcon;
		[SerializeField] private Image rewardIcon;
		[SerializeField] private TextMeshProUGUI rewardAmountText;
		[SerializeField] private RectTransform rewardPlacer;    
		private IRank rank;    
		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			this.rank = parameters.Get<IRank>(0);
			this.UpdateData();
		}

		private void UpdateData()
		{
			Sprite rankIconSprite = null;
			if(rankIcon)
			{
				rankIconSprite = this.ResourcesLoader.Load<Sprite>(this.rank.Icon);
				if(rankIconSprite != null)
				{
					rankIcon.sprite = rankIconSprite;
				}
			}
			// The reward text is set only when a reward icon is assigned and the rank has at least
			// one reward item. The first item is cast to ReferencePrice so its amount can be
			// formatted after a leading plus sign.
			if(this.rewardIcon && this.rank.Rewards.Items.Count > 0)
			{
				if(rankIconSprite != null)
				{
					rankIcon.sprite = rankIconSprite;
				}
				if (rewardAmountText)
				{
					rewardAmountText.text = "+" + ((ReferencePrice)this.rank.Rewards.Items[0]).GetAmountString(Payer);
				}
			}
		}
	}
}
