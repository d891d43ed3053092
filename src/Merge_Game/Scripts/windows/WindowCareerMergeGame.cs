/*
 * Drives a career window with stats, glory and settings panels. Awake looks up its data objects by
 * id and wires the optional buttons. AfterShow subscribes to gold, slot and permanent-bonus
 * changes, picks the starting panel from the first show parameter and calls UpdateTab; AfterHide
 * and OnDestroy remove the same subscriptions. UpdateTab fills only the panel whose toggle is on.
 * Gold and earning views are destroyed and recreated on each refresh, while bonus icons and award
 * icons are built once and then kept in lists.
 */
using System;
using System.Collections.Generic;
using CyreLor.UI;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ATTRIBUTES = CyreLor.ATTRIBUTES;

namespace CyreLor
{
	public class WindowCareerMergeGame : Window
	{
		/// <summary>
		/// Each id becomes one equipment icon in UpdatePermanentBonuses, created in array order.
		/// </summary>
		[SerializeField] private string[] permanentBonusesIds = new[] {"permanentBonuses.trackEarning", "permanentBonuses.unitsDiscount"};

		[Space]
		[SerializeField] private Toggle statsToggle;
		[SerializeField] private Toggle gloryToggle;
		[SerializeField] private Toggle settingsToggle;

		[Space]
		[SerializeField] private RectTransform ctrStatsElements;
		[SerializeField] private TextMeshProUGUI txtUserLevel;
		[SerializeField] private TextMeshProUGUI txtUserName;
		[SerializeField] private TextMeshProUGUI txtUserRankLevel;
		[SerializeField] private RectTransform rankInformer;
		[SerializeField] private RectTransform ctrEquipmentsIcons;
		[SerializeField] private RectTransform ctrParamGoldCountView;
		[SerializeField] private RectTransform ctrParamGoldEarningView;

		[Space]
		[SerializeField] private string dataTopId = "tops.earnings";

		[SerializeField] private string dataUserNameStringId = "strings.login";
		[SerializeField] private string dataUserIdRefId = "strings.playerId";
		[SerializeField] private string dataQuestRewardsId = "quests.rating001";
		[Space] [SerializeField] private RectTransform ctrGloryElements;
		[SerializeField] private TextMeshProUGUI txtCollectedAmounts;
		[SerializeField] private RectTransform ctrFirstLevelAwards;
		[SerializeField] private RectTransform ctrSecondLevelAwards;
		[SerializeField] private RectTransform ctrThirdLevelAwards;
		[SerializeField] private RectTransform ctrMainAward;
		
		[Space]
		[SerializeField] private RectTransform ctrSettingsElements;
		[SerializeField] private RectTransform ctrTogglesElements;
		[SerializeField] private TextMeshProUGUI txtContactsUserName;
		[SerializeField] private Button        userIdCopyButton;
		[SerializeField] private RectTransform ctrFeedbackButtons;
		[SerializeField] private Button        buttonRateUs;
		[SerializeField] private Button        buttonRestore;
		[SerializeField] private string        dataBoolRateUsId   = "bools.rateUs";
		[SerializeField] private string        dataBoolFacebookId = "bools.facebook.signin";

		[Space]
		[SerializeField] private Button        removeADSButton;
		/// <summary>
		/// Looked up in Awake; the purchase's Count decides whether the remove-ads area is shown,
		/// and its FullPrice fills the price label.
		/// </summary>
		[SerializeField] private string        purchaseADSFreeId = "zalrarel.mergeship.purchases.adsremove";
		[SerializeField] private RectTransform removeADSplace;

		[Space]
		[SerializeField] private TextMeshProUGUI txtAppVersion;
		[SerializeField] private TextMeshProUGUI adsRemovePrice;

		[SerializeField] [SoundMixerSelector(SoundMixer.UI)]
		private int soundOnButtonClick = 12;

		private DataResource         dataGold;
		private DataSlots            dataSlots;
		private DataString           dataString;
		private DataString           dataStringUserId;
		private DataBool             dataBoolRateUs;
		private DataBool             dataBoolFacebook;
		private DataQuest            dataQuestRewards;
		private DataPurchase         dataPurchaseADSFree;
		private DataTop              dataTop;
		private DataPermanentBonuses dataPermanentBonuses;

		/// <summary>
		/// Replaced by a new view on every UpdateGold call, so the container holds one gold view at
		/// a time.
		/// </summary>
		private IUIItem          goldCountItemView;
		private IUIItem          goldDeltaItemView;
		/// <summary>
		/// Filled once, while it is null or empty; later calls leave existing icons in place.
		/// </summary>
		private List<IUIItem>    permanentBonuses;
		/// <summary>
		/// Stays null until the glory panel is first built, which makes that build a one-time step.
		/// </summary>
		private List<IUIItem>    questRewardsItems;

		private void TweenRestoreButton()
		{
			// OnRestoreClick is handed to the scale tween as its callback rather than being called
			// here.
			buttonRestore.transform.TweenScale(OnRestoreClick);
		}

		private void OnRestoreClick()
		{
			StaticType.UI.Reaction(Message.RestoreTransactions);
		}

		private void TweenCopyIdButton()
		{
			userIdCopyButton.transform.TweenScale(OnCopyIdButtonClick);
		}

		private void OnCopyIdButtonClick()
		{
			// Copies the player id to the system clipboard.
			GUIUtility.systemCopyBuffer = dataStringUserId.Value;
		}

		private void TweenADSButton()
		{
			removeADSButton.transform.TweenScale(OnRemoveADS);
			UpdateSettingsTab();
		}

		private void OnRemoveADS()
		{
			// No purchase is started when the lookup in Awake left this field null.
			if (dataPurchaseADSFree != null)
				dataPurchaseADSFree.Buy();
		}

		public void OnSoundByClick()
		{
			if (soundOnButtonClick >= 0)
				Instance<ISounds>(StaticType.Sounds).Play(soundOnButtonClick);
		}

		protected override void Awake()
		{
			base.Awake();

			// GetDatas fetches a whole collection by type, while GetData fetches a single entry by
			// id.
			dataPermanentBonuses = GetDatas<DataPermanentBonuses>(ReferenceType.PermatentBonuses);
			dataQuestRewards     = GetData<DataQuest>(ReferenceType.Quests, dataQuestRewardsId);
			dataStringUserId     = GetData<DataString>(ReferenceType.Strings, dataUserIdRefId);
			dataString           = GetData<DataString>(ReferenceType.Strings, dataUserNameStringId);
			dataBoolRateUs       = GetData<DataBool>(ReferenceType.Bools,     dataBoolRateUsId);
			dataBoolFacebook     = GetData<DataBool>(ReferenceType.Bools,     dataBoolFacebookId);

			dataGold             = GetData<DataResource>(ReferenceType.Resources, "resources.gold");
			dataSlots            = GetDatas<DataSlots>(ReferenceType.Slots);
			dataTop              = GetData<DataTop>(ReferenceType.Tops, dataTopId);
			dataPurchaseADSFree  = GetData<DataPurchase>(ReferenceType.Purchases, purchaseADSFreeId);
			// Listeners are added once, only for buttons assigned in the inspector, and this class
			// never removes them.
			if (removeADSButton != null)
				removeADSButton.onClick.AddListener(TweenADSButton);
			if(userIdCopyButton != null)
				userIdCopyButton.onClick.AddListener(TweenCopyIdButton);
			if(buttonRestore != null)
				buttonRestore.onClick.AddListener(TweenRestoreButton);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);

			if (dataPermanentBonuses != null)
			{
				// No immediate refresh follows; bonus icons are built by UpdateStatusTab or by a
				// later collection change.
				dataPermanentBonuses.OnChangedCollection += UpdatePermanentBonuses;
			}

			if (dataGold != null)
			{
				dataGold.OnChangedItem += UpdateGold;
				// Called right after subscribing so the current amount shows without waiting for a
				// change.
				UpdateGold();
			}

			if (dataSlots != null)
			{
				dataSlots.OnChangedCollection += UpdateSlots;
				UpdateSlots();
			}

			// The first show parameter is compared to CareerTabType.Settings (2); any other value,
			// including Glory (1), opens the stats panel.
			if (parameters.Get<int>(0) == (int) CareerTabType.Settings)
			{
				settingsToggle.isOn = true;
			}
			else
			{
				statsToggle.isOn = true;
			}

			// Called explicitly so the chosen panel is filled even if the toggle was already on.
			UpdateTab();
		}

		private IUIItem CreateParameterView(RectTransform placer, string caption, string value, string iconPath)
		{
			return UIItemType.ItemParamView.Create(placer, caption, value, iconPath);
		}

		private void UpdateGold()
		{
			// The old view is destroyed before the new one is created, keeping one view per
			// container.
			if (goldCountItemView != null) goldCountItemView.DestroySelf();
			goldCountItemView = CreateParameterView(ctrParamGoldCountView, "c_gold_count".Translate(), dataGold.Value.ToFormatNumber(6),
			                                        dataGold.Reference.Icon);
		}

		private void UpdateSlots()
		{
			if (goldDeltaItemView != null) goldDeltaItemView.DestroySelf();
			// Shows the slots' per-second earning, reusing the gold icon.
			goldDeltaItemView = CreateParameterView(ctrParamGoldEarningView, "c_earnng_pc".Translate(), dataSlots.EarningInSecond.ToFormatNumber(6),
			                                        dataGold.Reference.Icon);
		}

		private void UpdatePermanentBonuses()
		{
			if (dataPermanentBonuses != null)
			{
				// Icons are rebuilt only when the list is missing or empty, so repeated calls do
				// not add duplicates.
				if (permanentBonuses == null || permanentBonuses.Count == 0)
				{
					permanentBonuses = new List<IUIItem>();
					foreach (var key in permanentBonusesIds)
					{
						var bonus = GetData<DataPermanentBonus>(ReferenceType.PermatentBonuses, key);
						permanentBonuses.Add(CreateOtherView(bonus));
					}
				}
			}
		}

		private IUIItem CreateButtonToShop()
		{
			var result = UIItemType.ItemEquipmentIcon.Create(ctrEquipmentsIcons);
			return result;
		}

		private IUIItem CreateOtherView(DataPermanentBonus bonus)
		{
			return UIItemType.ItemEquipmentIcon.Create(ctrEquipmentsIcons, bonus);
		}

		/// <summary>
		/// Repeats AfterHide's removals; removing a handler that is not subscribed is a no-op for
		/// C# events, so running both is harmless.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (dataPermanentBonuses != null)
			{
				dataPermanentBonuses.OnChangedCollection -= UpdatePermanentBonuses;
			}

			if (dataGold != null)
			{
				dataGold.OnChangedItem -= UpdateGold;
			}

			if (dataSlots != null)
			{
				dataSlots.OnChangedCollection -= UpdateSlots;
			}
		}

		private void UpdateStatusTab()
		{
			UpdateGold();
			UpdateSlots();
			UpdatePermanentBonuses();

			// Place is zero-based, so Place 0 is displayed as 1.
			txtUserRankLevel.text = (dataTop.Place + 1).ToFormatNumber();
			// The informer shows only when the player is entered and Place + 1 > 0; for example, a
			// Place of -1 hides it.
			rankInformer.gameObject.SetActive(dataTop.Entered && dataTop.Place + 1 > 0);
			txtUserLevel.text = Instance<IRankSystem>(StaticType.RankSystem).Current.Level + " " + "label_level".Translate();
			txtUserName.text  = dataString.Value;
		}

		private void UpdateSettingsTab()
		{
			txtAppVersion.text = " " +Instance<IDevelopmentInfo>(StaticType.DevelopmentInfo).Version;
			txtContactsUserName.text = " " + dataStringUserId.Value;

			if (dataBoolRateUs != null && dataBoolRateUs != null)
			{
				// The rate-us button is hidden once its bool is true.
				buttonRateUs.gameObject.SetActive(!dataBoolRateUs.Value);
			}

			// Must run after the rate-us update above, so the container is shown when either
			// feedback button is active and hidden when both are off.
			ctrFeedbackButtons.gameObject.SetActive(buttonRateUs.gameObject.activeSelf || buttonRestore.gameObject.activeSelf);
			
			
			// The remove-ads area stays visible only while the purchase Count is zero or below,
			// that is, until it has been bought.
			removeADSplace.gameObject.SetActive(dataPurchaseADSFree.Count <= 0);
			if (adsRemovePrice != null)
				adsRemovePrice.text = dataPurchaseADSFree.FullPrice;
		}

		private void UpdateGloryTab()
		{
			// The whole panel, including the collected-count text, is built on first display and
			// not refreshed on later calls.
			if (questRewardsItems == null)
			{
				questRewardsItems = new List<IUIItem>();
				if (txtCollectedAmounts != null)
				{
					txtCollectedAmounts.text = "c_collected".Translate() + " " + dataQuestRewards.CurrentGrade.Level + "/" +
					                           dataQuestRewards.Reference.Grades.Items.Count;
				}

				// Integer division i / 3 splits sorted grades into rows: indexes 0–2 go to the
				// first row, 3–5 to the second, 6–8 to the third, and 9 onward to the main award;
				// 10 grades give 3, 3, 3 and 1.
				int i = 0;
				foreach (var reference in dataQuestRewards.Reference.Grades.ItemsSorted)
				{
					RectTransform placer;

					if (i / 3 == 0)
						placer = ctrFirstLevelAwards;
					else if (i / 3 == 1)
						placer = ctrSecondLevelAwards;
					else if (i / 3 == 2)
						placer = ctrThirdLevelAwards;
					else
						placer = ctrMainAward;
					questRewardsItems.Add(UIItemType.ItemAwardIcon.Create(placer, dataQuestRewards, reference));
					i++;
				}
			}
		}

		/// <summary>
		/// Balances the subscriptions made in AfterShow, so a hidden window stops rebuilding its
		/// gold and earning views.
		/// </summary>
		protected override void AfterHide(params object[] parameters)
		{
			base.AfterHide(parameters);

			if (dataPermanentBonuses != null)
			{
				dataPermanentBonuses.OnChangedCollection -= UpdatePermanentBonuses;
			}

			if (dataGold != null)
			{
				dataGold.OnChangedItem -= UpdateGold;
			}

			if (dataSlots != null)
			{
				dataSlots.OnChangedCollection -= UpdateSlots;
			}
		}

		/// <summary>
		/// Glory takes precedence over settings, and stats is the fallback when neither of those
		/// toggles is on.
		/// </summary>
		public void UpdateTab()
		{
			if (gloryToggle.isOn)
			{
				UpdateGloryTab();
				return;
			}

			if (settingsToggle.isOn)
			{
				UpdateSettingsTab();
				return;
			}

			UpdateStatusTab();
		}

		/// <summary>
		/// Values are 0, 1 and 2, matched against the integer passed as the first show parameter.
		/// </summary>
		private enum CareerTabType
		{
			Stats,
			Glory,
			Settings
		}
	}
}
