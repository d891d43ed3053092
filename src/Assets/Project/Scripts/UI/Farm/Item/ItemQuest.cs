/*
 * Draws one farm quest row, chosen by an index into Farm.Quests.ActiveItems and Farm.QuestTimes.
 * Initialize stores the index and forces a full redraw. After that, a one-second timer started in
 * Init calls Update1s, which redraws only when the quest state changed and refreshes the countdown
 * on every tick. Both buttons change the quest and then redraw. The farm data and the translated
 * quest text are cached between calls.
 */
namespace CyreLor.UI.FARM {

	using UTTools;
	using CyreLor.Localization;

	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	using System;

	using CyreLor.FARM;

	public class ItemQuest : UIBase, IUIItemRect {

		[SerializeField] private Image bgr;
		[SerializeField] private Image icon;
		[SerializeField] private TextMeshProUGUI text;
		[SerializeField] private TextMeshProUGUI val1;
		[SerializeField] private TextMeshProUGUI val2;
		[SerializeField] private TextMeshProUGUI barValue;
		[SerializeField] private TextMeshProUGUI time;
		[SerializeField] private Image prize1;
		[SerializeField] private Image prize2;
		[SerializeField] private Image bar;
		[SerializeField] private Button buttonAction;
		[SerializeField] private Button btnChange;
		[SerializeField] private RectTransform prizeParent;
		[SerializeField] private RectTransform fillParent;
		[SerializeField] private UTView clock;
		[SerializeField] private UTView newQuest;

		/// <summary>
		/// Slot in Farm.Quests.ActiveItems and Farm.QuestTimes that this row shows.
		/// </summary>
		private int index;
		private bool isActive;
		private DataQuestFarm quest;
		private QuestState lastState;
		private DataFarm farm;
		private DataFarm Farm {
            get {
				if(farm == null) {
					farm = this.GetDatas<DataFarm>(ReferenceType.Farm);
				}
				return farm;
            }
        }

		public UIItemType ItemType => UIItemType.ItemQuest;

		public int ID { get; set; }

		private RectTransform rect;
		public RectTransform Rect {
			get {
				if (rect == null) {
					rect = GetComponent<RectTransform> ();
				}
				return rect;
			}
		}

		public void DestroySelf () {
			Destroy (gameObject);
		}

		protected override void Init () {
			if (!Application.isPlaying) {
				return;
			}

			base.Init ();
			// Starts Update1s immediately and repeats it every second.
			InvokeRepeating ("Update1s", 0, 1);
			newQuest.PlayAnimation (UIAnimationEvent.Open);
			newQuest.PlayAnimation (UIAnimationEvent.Close);
			newQuest.PlayAnimation (UIAnimationEvent.Enable);
			newQuest.PlayAnimation (UIAnimationEvent.Disable);
			newQuest.PlayAnimation (UIAnimationEvent.Select);
			newQuest.PlayAnimation (UIAnimationEvent.Deselect);
			buttonAction.onClick.AddListener (() => {
				// Refreshes after collecting; UpdateUI redraws only if the state now differs from
				// lastState.
				quest.Collect (Payer);

				UpdateUI ();
			});

			btnChange.onClick.AddListener (() => {
				quest.SetState (QuestState.Collected);
				UpdateUI ();
			});
		}

		public void Initialize (params object[] parameters) {
			clock.PlayAnimation (UIAnimationEvent.Custom1);
			// force skips the lastState check, so the first draw happens even when the state
			// matches the default lastState.
			index = parameters.Get<int> (0);

			UpdateUI (true);
		}

		private void UpdateUI (bool force = false) {

			// The quest is looked up by slot on every call, so the row follows whichever quest
			// currently occupies that slot.
			quest = Farm.Quests.GetItem<DataQuestFarm> (Farm.Quests.ActiveItems[index]);
			if (quest == null) {
				return;
			}

			// Without force nothing below runs unless the state changed, so the progress text and
			// bar refresh only on state changes or forced calls.
			if (lastState == quest.State && !force) {
				return;
			}
			lastState = quest.State;

			UTDebug.Log (DebugType.Temp, "STATE of {0} is {1}", index, lastState);

			ReferenceQuestGrade grade = (ReferenceQuestGrade)quest.Reference.Grades.Items[0];
			val1.SetText ("x " + ((ReferenceRewardUniversal)grade.Rewards.Items[0]).Amount);
			val2.SetText ("x " + ((ReferenceRewardUniversal)grade.Rewards.Items[1]).Amount);

			UTDebug.Log (DebugType.Temp, "ITEM {0} {1} {2}", quest.Amount, quest.TargetAmount, quest.Reference.DataResource.Value);

			if (quest.Reference.Id == "quests.gold" || quest.Reference.Id == "quests.seeds") {
				// Progress is Amount minus what remains, that is, TargetAmount minus the current
				// resource value. With Amount 100, TargetAmount 500 and value 450, progress is 50.
				// Gold and seeds show this as 50% (capped at 100); other quests show 50/100, with
				// the count capped at Amount.
				barValue.SetText (Mathf.Min (100, (int)(((quest.Amount - (quest.TargetAmount - quest.Reference.DataResource.Value)) / quest.Amount) * 100)) + "%");
			} else {
				barValue.SetText (Math.Min (quest.Amount, quest.Amount - (quest.TargetAmount - quest.Reference.DataResource.Value)) + "/" + quest.Amount);
			}


			bar.fillAmount = (float)((quest.Amount - (quest.TargetAmount - quest.Reference.DataResource.Value)) / quest.Amount);
			
			time.SetText (ExtensionMethods.GetTimeString ((int)Farm.QuestTimes[index].Left, 3, true, false, false, false, false, false));

			text.rectTransform.anchoredPosition = new Vector2 (text.rectTransform.anchoredPosition.x, quest.State != QuestState.Collected ? 30 : 10);

			icon.sprite = this.ResourcesLoader.Load<Sprite> (quest.Reference.Icon);

			icon.gameObject.SetActive (quest.State!=QuestState.Collected);
			prizeParent.gameObject.SetActive (quest.State != QuestState.Collected);
			fillParent.gameObject.SetActive (quest.State != QuestState.Collected);
			newQuest.gameObject.SetActive (quest.State == QuestState.Collected);
			clock.gameObject.SetActive (quest.State == QuestState.Collected);
			btnChange.gameObject.SetActive (quest.State != QuestState.Collected);
			buttonAction.gameObject.SetActive (quest.State != QuestState.Collected);
			// The button is hidden only when Collected, and it can be clicked only when Completed.
			buttonAction.interactable = quest.State == QuestState.Completed;
			// Completed uses the green square, Active the blue one and any other state the white
			// one; Collected also tints it grey (0.8).
			bgr.sprite = this.ResourcesLoader.Load<Sprite> ("UI/Icons/Elements/button_square_" + (quest.State == QuestState.Completed ? "green" : quest.State == QuestState.Active ? "blue" : "white"));
			bgr.color = quest.State == QuestState.Collected ? new Color (0.8f, 0.8f, 0.8f) : Color.white;

			if (quest.State == QuestState.Collected) {
				text.SetText (("quests_new").Translate ());
				// Clearing the cache makes the next draw in a state other than Collected translate
				// the text again.
				localizedText = "";
				return;
			}

			if (localizedText.IsNullOrEmpty()) {
				double amount = quest.Amount;
				localizedText = (quest.Reference.Id + ".text").Translate ();
				switch (quest.Reference.Id) {
					case "quests.sun":
					case "quests.rain":
					case "quests.weather":
					case "quests.market":
					case "quests.cat":
						// These ids fill the placeholder with a localized count phrase; the gold
						// and seed ids below use ToFormatNumberFarm with argument 4. Any other id
						// keeps the translated text unformatted.
						localizedText = string.Format (localizedText, ExtensionMethods.GetLocatizedInclination ((int)amount, "count", true));
						break;
					case "quests.gold":
					case "quests.seeds":
					case "quests.goldSpend":
						localizedText = string.Format (localizedText, amount.ToFormatNumberFarm (4));
						break;
				}
			}

			text.SetText (localizedText);

		}

		private string localizedText = "";

		private void Update1s () {
			UpdateUI ();
			// The countdown is set here on each tick because UpdateUI returns early when the state
			// is unchanged.
			time.SetText (ExtensionMethods.GetTimeString ((int)Farm.QuestTimes[index].Left, 3, true, false, false, false, false, false));
		}

		public void Move (int index)
		{

		}
	}
}
