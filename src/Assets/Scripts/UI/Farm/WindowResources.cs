/*
 * Keeps the farm's resource bar in sync with game data and plays icon animations when income,
 * experience or silo payouts are collected. Init subscribes the update methods to change events on
 * slots, experience, resources, plants, time bonuses and permanent bonuses, fills every text once,
 * and sets button and help visibility from the tutorial step. Reaction then routes UI messages:
 * collections spawn copied icons that are tweened under goldAnimationParent or expAnimationParent,
 * while rank-ups and tutorial steps refresh the level display and visibility. The cached rank is
 * shared by the Rank getter and UpdateExp.
 */
using System.Collections;
using System.Collections.Generic;

namespace CyreLor.UI.FARM
{
	using CyreLor.FARM;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;
	using System.Linq;

	public class WindowResources : WindowFarm
	{
		/// <summary>
		/// Played when each gold or silo icon finishes its final tween; soundEAC is played for
		/// experience icons instead.
		/// </summary>
		[SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int soundMAC = -1;
		[SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)] private int soundEAC = -1;
        [SerializeField] private TextMeshProUGUI goldValue = null;
		[SerializeField] private TextMeshProUGUI ipsValue = null;
		[SerializeField] private TextMeshProUGUI gemsValue = null;
		[SerializeField] private TextMeshProUGUI seedsValue = null;

		[SerializeField] private Button seedsButton = null;
		[SerializeField] private RectTransform IPSRect = null;
		[SerializeField] private Button plantsButton = null;
		[SerializeField] private Button gemsButton = null;
		[SerializeField] private Button statButton = null;
		[SerializeField] private TextMeshProUGUI plantsValue = null;

		
		[SerializeField] private TextMeshProUGUI levelValue = null;

		[SerializeField] private Image goldIcon = null;
		[SerializeField] private Image levelBar = null;

		[SerializeField] private RectTransform goldAnimationParent = null;
		[SerializeField] private RectTransform expAnimationParent = null;
		
		[SerializeField] private RectTransform gemsHelp = null;
		[SerializeField] private RectTransform seedsHelp = null;
		[SerializeField] private RectTransform plantsHelp = null;

		/// <summary>
		/// Filled in Init with a translated string that UpdateIncomePerSecond then uses as the
		/// format string for the income value.
		/// </summary>
		private string ipsLoc = "";

		private IRank rank = null;

		/// <summary>
		/// Fetches the current rank from the rank system on the first read only; after that it
		/// returns the cached value, which UpdateExp replaces when a RankUp message supplies a new
		/// rank.
		/// </summary>
		private IRank Rank
		{
			get
			{
				if (rank == null) rank = StaticType.RankSystem.Instance<IRankSystem>().Current;
				return rank;
			}
		}

		protected override void Init()
		{
			// Outside play mode nothing is set up, base.Init included, so no subscriptions or
			// translations happen in the editor.
			if (!Application.isPlaying) return;
			
			base.Init();
			
			ipsLoc = "stuff_incomePerSecondShort".Translate();
			
			StaticType.RankSystem.AddSubscriber(this);

			var slots = ReferenceType.Slots.GetDatas<DataSlotsFarm>();
			// Each slot's bonus, profit and interval modifier events all recompute income per
			// second. The cast assumes every item is a DataSlotFarm and throws otherwise.
			for (int i = 0; i < slots.Items.Count; i++)
			{
				((DataSlotFarm)slots.Items[i]).OnLocalBonusesModChanged += UpdateIncomePerSecond;
				((DataSlotFarm)slots.Items[i]).OnLocalProfitsModChanged += UpdateIncomePerSecond;
				((DataSlotFarm)slots.Items[i]).OnLocalIntervalModChanged += UpdateIncomePerSecond;
			}
			
			var exp = ReferenceType.Resources.GetData<DataResource>("resources.experience");
			// A lambda is needed because UpdateExp's optional parameter stops it from converting
			// to a parameterless handler; passing nothing keeps the cached rank.
			exp.OnChangedItem += () => UpdateExp();
			
			var resources = ReferenceType.Resources.GetDatas<DataResources>();
			resources.OnChangedCollection += UpdateResources;
			slots = ReferenceType.Slots.GetDatas<DataSlotsFarm>();
			slots.OnChangedCollection += UpdateIncomePerSecond;

			var plants = ReferenceType.Plants.GetDatas<DataPlants>();
			plants.OnProfitGlobalModChanged += UpdateIncomePerSecond;
			plants.OnIntervalGlobalModChanged += UpdateIncomePerSecond;

			var timeBonuses = ReferenceType.TimeBonuses.GetDatas<DataTimeBonuses>();
			timeBonuses.OnChangedCollection += UpdateIncomePerSecond;

			var permanents = ReferenceType.PermatentBonuses.GetDatas<DataPermanentBonuses>();
			permanents.OnChangedCollection += UpdateIncomePerSecond;


			// Fills every text once so the bar is correct before any change event fires.
			UpdateExp();
			UpdateResources();
			UpdateIncomePerSecond();
			
			// Reads Farm.Rank directly rather than the cached Rank.
			gemsButton.gameObject.SetActive(Farm.Rank.Current.Level > 1);

			// These thresholds are one higher than the ones Reaction applies on
			// TutorialStepComplete (>6 and >8). For example, at step 8 the seeds button is shown
			// here, and a completed step reporting 7 also shows it.
			seedsButton.gameObject.SetActive(Farm.Tutorial.Step > 7);
			plantsButton.gameObject.SetActive(Farm.Tutorial.Step > 7);
			IPSRect.gameObject.SetActive(Farm.Tutorial.Step > 9);

			// The trailing numbers are passed to the page request as extra arguments.
			statButton.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Stat));
			seedsButton.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.SeedsInfo));
			plantsButton.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Crops, 0));
			gemsButton.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Shop, 4));
			
			gemsHelp.gameObject.SetActive(Farm.Tutorial.Step > 7);
			seedsHelp.gameObject.SetActive(Farm.Tutorial.Step > 7);
			plantsHelp.gameObject.SetActive(Farm.Tutorial.Step > 7);
		}
		
		private void UpdateExp(IRank rank = null)
		{
			if (rank != null)
			{
				this.rank = rank;
			}
			
			levelValue.SetText(Rank.Level.ToString());
			// Image.fillAmount is clamped to the 0 to 1 range by Unity, so Percent is used
			// directly as the fill fraction.
			levelBar.fillAmount = Rank.Expa.Percent;
		}
        private void UpdateResources()
		{
			goldValue.SetText(Farm.Gold.Value.ToFormatNumberFarm());
			gemsValue.SetText(Farm.Gems.Value.ToFormatNumberFarm(3));
			// Seeds are rounded to a whole number before formatting, while gems are formatted as
			// they are.
			seedsValue.SetText(System.Math.Round(Farm.Seeds.Value).ToFormatNumberFarm(3));
			// Shows opened over total plants, for example 4/12.
			plantsValue.SetText(Farm.OpenedPlants + "/" + Farm.Plants.Items.Count);
		}
		private void UpdateIncomePerSecond()
		{
			// Reads EarningPerSecond fresh on every call, so each subscribed event only has to
			// trigger this recomputation.
			var ips	= ReferenceType.Slots.GetDatas<DataSlotsFarm>().EarningPerSecond;
			ipsValue.SetText(string.Format(ipsLoc, ips.ToFormatNumberFarm()));
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			
			switch (message)
			{
					case Message.IncomeCollected:
						// No coin flies while the sun bonus is active. Parameter 0 is the image
						// that gets copied.
						if(!Farm.IsBonusSunActive) CoinAnimation(parameters.Get<Image>(0));
						break;
					case Message.ExpCollected:
						ExpAnimation(parameters.Get<Image>(0));
						break;
					case Message.RankUp:
						// The rank carried by the message becomes the cached rank, so later reads
						// of Rank return it.
						UpdateExp(parameters.Get<IRank>(0));
						gemsButton.gameObject.SetActive(Farm.Rank.Current.Level > 1);
						break;
					case Message.SiloCollect:
						SiloAnimation(parameters.Get<RectTransform>(0));
						break;
					case Message.TutorialStepComplete:
						IPSRect.gameObject.SetActive(Farm.Tutorial.Step > 8);
						gemsHelp.gameObject.SetActive(Farm.Tutorial.Step > 6);
						seedsHelp.gameObject.SetActive(Farm.Tutorial.Step > 6);
						plantsHelp.gameObject.SetActive(Farm.Tutorial.Step > 6);
						seedsButton.gameObject.SetActive(Farm.Tutorial.Step > 6);
						plantsButton.gameObject.SetActive(Farm.Tutorial.Step > 6);
						break;
			}
		}

		/// <summary>
		/// Spawns 20 copies of the gold icon under the silo rect, at scale zero and 110 units in
		/// from its right edge. Each copy scatters to a random point over 0.2 s, with a delay of
		/// 0.05 × i plus a random extra, so they leave in a staggered burst. Each copy then flies
		/// to the gold parent.
		/// </summary>
		private void SiloAnimation(RectTransform rect)
		{
			for (int i = 0; i < 20; i++)
			{
				var icon = Instantiate(goldIcon.rectTransform, rect, true);
				icon.name = "Silo_" + i;
				icon.localScale = Vector3.zero;
				icon.sizeDelta = new Vector2(80, 80);
				icon.anchorMin = new Vector2(1, 0.5f);
				icon.anchorMax = new Vector2(1, 0.5f);
				icon.anchoredPosition = new Vector2(-110, 0);

				var tween = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x,
					new Vector2(((ExtensionMethods._50x50() ? -1 : 1) * ExtensionMethods.GetRandom(50,180)), 50f + 180.GetRnd()), 0.2f);
				DOTween.SetDelay(tween, 0.05f*i + 0.4f.GetRndF());
				DOTween.SetEase(tween, Ease.OutQuad);

				
				// Copies stay invisible at scale zero until their scatter tween starts.
				DOTween.OnStart(tween, () => icon.localScale = new Vector2(1,1));
				DOTween.OnComplete(tween, () =>
				{
					// Reparenting with centred anchors makes tween2's target of zero the centre of
					// goldAnimationParent.
					icon.SetParent(goldAnimationParent, true);
					icon.transform.SetAsFirstSibling();
					icon.anchorMin = new Vector2(0.5f, 0.5f);
					icon.anchorMax = new Vector2(0.5f, 0.5f);
				});
				
				var tween2 = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x,
					Vector2.zero, 0.8f);
				DOTween.SetEase(tween2, Ease.InQuad);
				
				DOTween.OnComplete(tween2, () =>
				{
					Destroy(icon.gameObject);
					Sounds.Play(soundMAC);
				});
				
				DOTween.CreateSequence(new List<string>(){tween, tween2});
			}

			// Five seconds later, every leftover child of the gold parent is removed. This
			// includes any CoinAnimation icons that are still in flight.
			StartCoroutine(ClearSiloAnimation());
		}

		private IEnumerator ClearSiloAnimation()
		{
			yield return new WaitForSeconds(5);
			var childCount = goldAnimationParent.childCount;
			// The child count is read once. Unity defers Destroy until the end of the frame, so
			// the indices stay valid during the loop.
			for (int i = 0; i < childCount; i++)
			{
				var child = goldAnimationParent.GetChild(i);
				if (child != goldIcon.transform) Destroy(child.gameObject);
			}
		}
        
		private void CoinAnimation(Image image)
		{
			// The copy keeps its world position, so it starts where the source image is. The
			// source is then hidden so that only the copy appears to move.
			RectTransform icon = Instantiate(image, goldAnimationParent, true).rectTransform;
			icon.SetAsFirstSibling();
			image.gameObject.SetActive(false);
			

			var tween2 = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x,
				Vector2.zero, 0.8f);
			DOTween.SetEase(tween2, Ease.InQuad);
			DOTween.OnComplete(tween2, () =>
			{
				Destroy(icon.gameObject);
				Sounds.Play(soundMAC);
			});
		}
		private void ExpAnimation(Image image)
		{
			IList<RectTransform> icons = new List<RectTransform>();
			string tween = "";
			// Five copies are made. Each copy's return flight is delayed by 0.15 + 0.05 × i, which
			// is the moment its own 0.15 s scatter ends. For example, icon 2 scatters from 0.10 to
			// 0.25 s and returns from 0.25 to 1.25 s.
			const int number = 5;
			for (int i = 0; i < number; i++)
			{
				RectTransform icon = Instantiate(image, expAnimationParent, true).rectTransform;
				icons.Add(icon);
				icon.transform.SetAsFirstSibling();
				// Each copy is forced active, whatever the state of the source image. The source
				// itself is left untouched here, unlike in CoinAnimation.
				icon.gameObject.SetActive(true);

				var pos = icon.anchoredPosition + new Vector2(200.GetRnd(true), 160.GetRnd());
				tween = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x,
					pos, 0.15f);
				DOTween.SetEase(tween, Ease.OutQuad);
				DOTween.SetDelay(tween, 0.05f * i);
				
				tween = DOTween.To(() => icon.anchoredPosition, x => icon.anchoredPosition = x,
					Vector2.zero, 1f);
				DOTween.SetEase(tween, Ease.InCubic);
				DOTween.SetDelay(tween, 0.15f + 0.05f * i);
				DOTween.OnComplete(tween, () =>
				{
					Destroy(icon.gameObject);
					Sounds.Play(soundEAC);
				});
			}
		}
    }
}
