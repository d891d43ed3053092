/*
 * Shows one quest row: the translated name, progress text and slider, the current grade's reward
 * as a nested price view, and a claim button once the quest is completed. Initialize subscribes
 * UpdateItem to the quest's change event, and OnDestroy removes that subscription; OnEnable
 * refreshes the row too. A claim click runs a scale tween whose completion calls OnClaimClick,
 * which collects, plays a sound and opens the congratulation page. The row hides itself once the
 * quest is collected.
 */
#region usings

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemQuestMergeGames : UIBase, IUIItem
	{
		[SerializeField] private TextMeshProUGUI txtDescription = null;
		[SerializeField] private TextMeshProUGUI txtProgress = null;
		[SerializeField] private Slider sliderProgress = null;
		[SerializeField] [Space] private RectTransform rewardPricePlacer = null;
		[SerializeField] private Button btnClaim = null;
		[SerializeField] private TextMeshProUGUI btnClaimText = null;

		[SerializeField] [SoundMixerSelector(SoundMixer.UI)]
		private int soundClaim = 7;

		private long id = -1;
		private DataQuest quest;
		private ReferenceQuestGrade curGrade;
		private ItemPriceView priceViewVerticalItem;

		public int ID
		{
			get => (int) id;
			set => id = value;
		}

		public UIItemType ItemType => UIItemType.ItemQuestView;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(object[] parameters)
		{
			btnClaimText.text = "c_claim".Translate();
			quest = parameters.Get<DataQuest>();
			quest.OnChangedItem += UpdateItem;

			btnClaim.onClick.AddListener(TweenClaimButton);

			UpdateItem();
		}

		private void OnEnable()
		{
			UpdateItem();
		}

		private void TweenClaimButton()
		{
			btnClaim.transform.TweenScale(OnClaimClick, TweenMode.PingPong, 1);
		}

		private void OnClaimClick()
		{
			// The reward is captured before Collect, so the congratulation page receives the grade
			// cached at the last refresh.
			var reward = curGrade.Reward;
			if (quest.Collect(Payer))
			{
				StaticType.Sounds.Instance<ISounds>().Play(soundClaim);
				StaticType.UI.Reaction(Message.SetPage, Page.CongratulatePrice, Page.Quests, reward);
				UpdateItem();
			}
		}

		private void OnDestroy()
		{
			if (quest != null)
			{
				quest.OnChangedItem -= UpdateItem;
			}
		}

		public void UpdateItem()
		{
			// OnEnable can run before Initialize has set quest, so a null quest is skipped.
			if (quest == null)
			{
				return;
			}

			curGrade = quest.CurrentGrade;

			if (txtDescription != null)
			{
				txtDescription.text = quest.Reference.Name.Translate();
			}

			double targetProgress = curGrade.Amount;
			double currentProgress = quest.Amount;
			if (txtProgress != null)
			{
				string str;
				// Lower-is-better quests show the raw amount, e.g. 12/10. Other quests cap the
				// current value at the target, so 15 of 10 reads 10/10.
				if (quest.Reference.LowerBetter)
				{
					str = currentProgress + "/" + targetProgress;

				}
				else
				{
					str = System.Math.Min(currentProgress, targetProgress) + "/" + targetProgress;
				}

				txtProgress.text = str;
			}

			if (sliderProgress != null)
			{
				// Lower-is-better fill is target/current: target 10 with current 20 gives 0.5,
				// current 5 gives 2, which clamps to 1, and current 0 gives 0. Other quests use
				// current/target, then clamp to 0..1.
				double proportion = quest.Reference.LowerBetter ? (currentProgress > 0 ? targetProgress / currentProgress : 0) : currentProgress / targetProgress;
				sliderProgress.value = (float) (proportion > 1 ? 1 : (proportion < 0 ? 0 : proportion));
			}

			// The reward view is created once under rewardPricePlacer and only updated afterwards;
			// "quest.rating" quests hide its right-hand backing.
			if (priceViewVerticalItem == null)
			{
				List<ItemPriceView.PriceViewOption> options = new List<ItemPriceView.PriceViewOption>();
				if (quest.Reference.QuestType == "quest.rating")
				{
					options.Add(ItemPriceView.PriceViewOption.HideRight);
				}

				priceViewVerticalItem = UIItemType.ItemPriceQuestView.Create<ItemPriceView>(rewardPricePlacer,
					curGrade.Reward,
					options);
			}
			else
			{
				priceViewVerticalItem.UpdateItem(curGrade.Reward);
			}

			// Completed shows the claim button in place of the slider; Collected hides the whole
			// row.
			btnClaim.gameObject.SetActive(quest.State == QuestState.Completed);
			sliderProgress.gameObject.SetActive(!btnClaim.gameObject.activeSelf);
			gameObject.SetActive(quest.State != QuestState.Collected);
		}

		public void Move(int index)
		{
		}
	}

}
