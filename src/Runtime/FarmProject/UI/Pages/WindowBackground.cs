/*
 * Drives the farm's background page: Init scales the page to the screen, wires the silo, chain and
 * doghouse buttons, subscribes to silo and rain-bonus callbacks and starts a one-second timer.
 * Reaction then runs two message-driven sequences. In the harvest sequence, ToHarvest resets the
 * cart and tractor, each HarvestAnimation flies a plant into the cart, and the final counted
 * SlotHarvested plays the view's Custom2. When Custom2 finishes, the next-season page is
 * requested. In the silo sequence, SiloOffer drops the silo button in, its Enable completion plays
 * a bounce, and SiloReceived opens the box half a second later.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UTTools;

namespace CyreLor.UI.FARM
{
	public class WindowBackground : Window
	{
		/// <summary>
		/// Sound ids start at -1 and are picked per mixer in the inspector; each one is handed to
		/// Sounds.Play.
		/// </summary>
		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI, SoundMixer.Effect)]
		private int cartReached = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI, SoundMixer.Effect)]
		private int cartDeparture = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI, SoundMixer.Effect)]
		private int cartArrival = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.Engine)]
		private int soundRain = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI, SoundMixer.Engine)]
		private int soundAmbient = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI)]
		private int soundSiloFall = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI)]
		private int soundSiloBounce = -1;

		[SerializeField]
		[SoundMixerSelectorAttribute(SoundMixer.UI)]
		private int soundSiloBoxOpen = -1;

		/// <summary>
		/// These objects are deactivated in Init once the silo has been received.
		/// </summary>
		[SerializeField]
		private List<RectTransform> toHide = new List<RectTransform>();

		[SerializeField]
		private RectTransform cartParent;

		[SerializeField]
		private RectTransform tractor;

		[SerializeField]
		private Button btnSilo;

		[SerializeField]
		private Button btnDoghouse;

		[SerializeField]
		private UTView btnSiloView;

		[SerializeField]
		private UTView view;

		[SerializeField]
		private UTView viewCat;

		[SerializeField]
		private UTView viewTractor;

		[SerializeField]
		private UTView viewDoghouse;

		[SerializeField]
		private Image cartIcon;

		[SerializeField]
		private Image siloMoneyIcon;

		[SerializeField]
		private Image siloIcon;

		[SerializeField]
		private ReferenceGetter totalTime;

		[SerializeField]
		private ReferenceGetter chainAdsTime;

		[SerializeField]
		private Button btnChain;

		/// <summary>
		/// Set back to true by ToHarvest so that only the first plant landing in each harvest swaps
		/// the cart icon to full.
		/// </summary>
		private bool firstHarvestAnimation = true;

		private DataSilos silos;

		/// <summary>
		/// Counts the successful SlotHarvested messages since the last ToHarvest and is compared
		/// against Farm.OpenedSlots.
		/// </summary>
		private int harvestedSlots;

		private DataTimeBonus bonusRain;

		private AudioSource sourceRain;

		private AudioSource sourceMain;

		private CyreLor.FARM.DataFarm farm;

		/// <summary>
		/// Looks up the farm data on first use and caches it, so later reads skip the lookup.
		/// </summary>
		private CyreLor.FARM.DataFarm Farm
		{
			get
			{
				if (farm == null)
				{
					farm = ExtensionsBase.GetDatas<CyreLor.FARM.DataFarm>(ReferenceType.Farm);
				}
				return farm;
			}
		}

		protected override void Init()
		{
			// Skips all wiring outside play mode so that Init does nothing in the editor.
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();
			// Update1s is found by its name as a string, so renaming that method silently stops
			// the one-second tick.
			InvokeRepeating("Update1s", 0f, 1f);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			if (UI.ReferencedResolution.x / UI.ReferencedResolution.y / (Screen.width / Screen.height) > Mathf.Epsilon)
			{
				float num = 1f;
				// num2 is reference width per screen pixel and num3 is the background's extra
				// height beyond the reference. For example, reference 1080x1920, screen 1080x2400
				// and background height 2200 give num2 = 1 and num3 = 280, so the scale is 2400 /
				// 2200 ≈ 1.09. The scale is clamped to at least 1, so the page is never shrunk.
				float num2 = UI.ReferencedResolution.x / (float)Screen.width;
				int num3 = (int)(ExtensionsBase.GetDatas<CyreLor.FARM.DataFarm>(ReferenceType.Farm).Reference.BackgroundSize.y - UI.ReferencedResolution.y);
				num = (float)Screen.height / (UI.ReferencedResolution.y / num2 + (float)(num3 / num2));
				num = Mathf.Max(num, 1f);
				base.transform.localScale = new Vector3(num, num, 1f);
			}
			if (Farm.Silos.SiloReceived)
			{
				for (int i = 0; i < toHide.Count; i++)
				{
					toHide[i].gameObject.SetActive(false);
				}
			}
			// The chain button opens only after tutorial step 12; Reaction enables it when step 12
			// completes, which covers a session where that step finishes.
			btnChain.interactable = Farm.Tutorial.Step > 12;
			btnChain.onClick.AddListener(delegate
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Chain);
			});
			siloIcon.transform.localScale = (Farm.Silos.SiloReceived ? Vector3.one : new Vector3(0.7f, 0.7f, 1f));
			// A received silo sits low on the page at full size; otherwise the button sits high
			// and the icon is drawn at 70%.
			btnSilo.GetComponent<RectTransform>().anchoredPosition = new Vector2(708f, Farm.Silos.SiloReceived ? (-940) : 200);
			btnSilo.onClick.AddListener(SiloClicked);
			silos = ExtensionsBase.GetDatas<DataSilos>(ReferenceType.Silos);
			// The money icon shows while the silos are idle and hides once collected; SiloClicked
			// reads that visibility to pick a page.
			silos.OnIdle = (Action)Delegate.Combine(silos.OnIdle, (Action)delegate
			{
				siloMoneyIcon.gameObject.SetActive(true);
			});
			silos.OnCollected = (Action)Delegate.Combine(silos.OnCollected, (Action)delegate
			{
				siloMoneyIcon.gameObject.SetActive(false);
			});
			silos.OnLevelBought = (Action)Delegate.Combine(silos.OnLevelBought, new Action(UpdateSiloIcon));
			UpdateSiloIcon();
			view.OnAnimationCompleted.AddListener(OnViewAnimationCompleted);
			btnSiloView.OnAnimationCompleted.AddListener(OnViewAnimationCompleted);
			viewTractor.PlayAnimation(UIAnimationEvent.Open);
			bonusRain = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.rain");
			bonusRain.OnChangedItem = (Action)Delegate.Combine(bonusRain.OnChangedItem, new Action(CheckRainBonus));
			CheckRainBonus();
			viewCat.PlayAnimation(UIAnimationEvent.Open);
			viewDoghouse.PlayAnimation(UIAnimationEvent.Open);
			btnDoghouse.onClick.AddListener(delegate
			{
				if (!viewDoghouse.GetSet(UIAnimationEvent.Custom1).isPlaying)
				{
					viewDoghouse.PlayAnimation(UIAnimationEvent.Custom1);
				}
			});
		}

		private void UpdateSiloIcon()
		{
			// The icon path ends with the grade plus one, so grade 0 loads the sprite with suffix
			// _1.
			siloIcon.overrideSprite = ResourcesLoader.Load<Sprite>(silos.Reference.SiloIconsPath + "_" + (silos.CurrentGrade + 1));
			// The button grows with grade: 0.6 at grade 0, then 0.04 more per grade, so grade 5
			// gives 0.8.
			btnSilo.transform.localScale = new Vector3(0.6f + (float)silos.CurrentGrade / 25f, 0.6f + (float)silos.CurrentGrade / 25f, 1f);
		}

		private void SiloClicked()
		{
			// Clicks are ignored unless the base page is current, so another open page cannot be
			// stacked over it.
			if (ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage != Page.Base)
			{
				return;
			}
			if (!Farm.Silos.SiloReceived)
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.SiloReceived);
			}
			else if (siloMoneyIcon.gameObject.activeSelf)
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.SiloCollect, btnSilo);
			}
			else
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Silo);
			}
		}

		/// <summary>
		/// Switches between rain and ambient loops. The null and isPlaying checks keep a repeat
		/// call from starting a second copy of a loop that is already playing.
		/// </summary>
		private void CheckRainBonus()
		{
			if (bonusRain.Left.current > 0f)
			{
				if (sourceMain != null)
				{
					sourceMain.Stop();
				}
				if (sourceRain == null || !sourceRain.isPlaying)
				{
					sourceRain = Sounds.Play(soundRain);
				}
			}
			else
			{
				if (sourceRain != null)
				{
					sourceRain.Stop();
				}
				if (sourceMain == null || !sourceMain.isPlaying)
				{
					sourceMain = Sounds.Play(soundAmbient);
				}
			}
		}

		/// <summary>
		/// One handler serves both the main view and the silo button view. The silo view's Enable
		/// completion follows the fall that starts in SiloOffer.
		/// </summary>
		private void OnViewAnimationCompleted(UTView view, UIAnimationEvent e)
		{
			if (view == this.view)
			{
				if (e == UIAnimationEvent.Custom2)
				{
					ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.NextSeason, true);
					// Custom3 starts right after the next-season page is requested.
					view.PlayAnimation(UIAnimationEvent.Custom3);
				}
			}
			else if (e == UIAnimationEvent.Enable)
			{
				Sounds.Play(soundSiloBounce);
				btnSiloView.PlayAnimation(UIAnimationEvent.Custom1);
			}
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			// The base class handles the message first. Each case then returns, except
			// SiloReceived, which breaks out to the delayed box-open step at the end.
			base.Reaction(message, parameters);
			switch (message)
			{
			default:
				return;
			case Message.TutorialStepComplete:
				if (parameters.Get<long>(0) == 12)
				{
					btnChain.interactable = true;
				}
				return;
			case Message.NextSeason:
				// The tractor is moved from the cart back onto the page; ToHarvest parents it to
				// the cart again.
				tractor.SetParent(rectTransform);
				tractor.anchoredPosition = new Vector2(-646f, -1040f);
				cartIcon.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Cart_Empty");
				return;
			case Message.ToHarvest:
				firstHarvestAnimation = true;
				Sounds.Play(cartArrival);
				view.PlayAnimation(UIAnimationEvent.Open);
				harvestedSlots = 0;
				tractor.SetParent(cartParent);
				viewTractor.StopCyclicAnimations();
				viewTractor.CompleteAnimations();
				viewTractor.PlayAnimation(UIAnimationEvent.Open);
				tractor.anchoredPosition = new Vector2(-310f, -600f);
				cartIcon.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Cart_Empty");
				return;
			case Message.HarvestAnimation:
				HarvestAnimation(parameters.Get<PlantPair>(0));
				return;
			case Message.SlotHarvested:
				// Only harvests reported as true are counted.
				if (!parameters.Get<bool>(0))
				{
					return;
				}
				// The count must reach the opened slots exactly. With 3 open slots, the third
				// successful harvest sends AllSlotsHarvested and plays the departure animation
				// once.
				if (++harvestedSlots != Farm.OpenedSlots)
				{
					return;
				}
				ExtensionsBase.Event(StaticType.UI, Message.AllSlotsHarvested);
				view.PlayAnimation(UIAnimationEvent.Custom2);
				Sounds.Play(cartDeparture);
				return;
			case Message.SiloOffer:
				Sounds.Play(soundSiloFall);
				btnSiloView.PlayAnimation(UIAnimationEvent.Enable);
				return;
			case Message.SiloReceived:
				break;
			}
			DelayedAction(0.5f, delegate
			{
				btnSiloView.PlayAnimation(UIAnimationEvent.Custom2);
				Sounds.Play(soundSiloBoxOpen);
			});
		}

		private void HarvestAnimation(PlantPair plant)
		{
			// The plant keeps its world position when reparented, and it is placed first among the
			// cart's children so it draws behind them.
			plant.Rect.SetParent(cartParent, true);
			plant.Rect.SetAsFirstSibling();
			// The plant is tweened to x 60 with a random height and a slightly random duration,
			// easing out.
			string id = DOTween.To(() => plant.Rect.anchoredPosition, delegate(Vector2 x)
			{
				plant.Rect.anchoredPosition = x;
			}, new Vector2(60f, ExtensionMethods.GetRnd(80)), 0.5f + ExtensionMethods.GetRndF(0.2f));
			DOTween.SetEase(id, Ease.OutCubic);
			DOTween.OnComplete(id, delegate
			{
				if (firstHarvestAnimation)
				{
					firstHarvestAnimation = false;
					cartIcon.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Cart_Full");
				}
				// The plant object is destroyed when it lands, and each landing replays the cart's
				// Custom1 animation and sound.
				UnityEngine.Object.Destroy(plant.gameObject);
				view.PlayAnimation(UIAnimationEvent.Custom1);
				Sounds.Play(cartReached);
			});
		}

		private void Update1s()
		{
			if (Application.isPlaying)
			{
				// Runs every second in play mode: refreshes farm timers and checks, then adds one
				// second to the total time resource.
				Farm.UpdateNonIdleTimeStamp();
				Farm.ChainAdsCheck();
				Farm.QuestsCheck(Payer);
				((DataResource)totalTime.Data).Increment(1f);
			}
		}
	}
}
