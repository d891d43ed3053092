/*
 * Drives the traffic HUD: a level progress slider with current and next level numbers, and a
 * floating near-miss label. Level data is read at Start and re-read whenever its collection
 * changes. Reaction hooks the spawned vehicle's OnMove to the slider, starts the near-miss
 * animation on announcements, and sets or hides elements on page changes. OnDestroy removes the
 * subscriptions added in Start and Reaction.
 */
using CyreLor.TRAFFIC;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.TRAFFIC
{
	public class PanelMainTraffic : Window, ISubscriber
	{
		[SerializeField] Slider sliderLevel;
		[SerializeField] TMPro.TextMeshProUGUI currentLevel;

		[SerializeField] TMPro.TextMeshProUGUI nextLevel;

		[SerializeField] TMPro.TextMeshProUGUI nearMissValue;
		[SerializeField] TMPro.TextMeshProUGUI nearMissCaption;
		[SerializeField] RectTransform nearMissParent;
		[SerializeField] CanvasGroup nearMissCanvasGroup;

		VehicleTraffic vehicleTraffic;

		DataLevels dataLevels;
		DataLevel dataLevel;

		Coroutine nearMissCoroutine;

		/// <summary>
		/// Size of the near-miss label's parent rect, captured once in Start; NearMissCoroutine
		/// multiplies the From3DToUI result by its width and height to get an anchored position.
		/// </summary>
		Rect rect;

		protected override void Start()
		{
			base.Start();

			dataLevels = ReferenceType.Scenes.GetDatas<DataLevels>();

			if (dataLevels != null)
			{
				dataLevels.OnChangedCollection += OnChangeLevels;
				// Called once directly so the slider and labels are filled before any change event
				// fires.
				OnChangeLevels();
			}

			UI.AddSubscriber(this);

			rect = ((RectTransform)nearMissParent.parent).rect;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			UI.RemoveSubscriber(this);

			if (vehicleTraffic != null)
			{
				vehicleTraffic.OnMove -= OnMove;
			}

			if (dataLevels != null)
			{
				dataLevels.OnChangedCollection -= OnChangeLevels;
			}
		}

		private void OnChangeLevels()
		{
			sliderLevel.value = 0;

			dataLevel = dataLevels.CurrentLevel;

			// Current is shown one-based: with Current 0 the labels read 1 and 2.
			currentLevel.text = (dataLevels.Current + 1).ToString();
			nextLevel.text = (dataLevels.Current + 2).ToString();
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.Annoncement:
					if (nearMissCoroutine != null)
					{
						StopCoroutine(nearMissCoroutine);
					}
					// A newer announcement restarts the label instead of stacking animations; the
					// target, value and caption come from the message parameters, with 0.75
					// seconds per phase.
					nearMissCoroutine = StartCoroutine(NearMissCoroutine(parameters.Get<Transform>(0), parameters.Get<double>(0), 0.75f, parameters.Get<string>(0)));
					break;
				case Message.SetPage:
					switch (parameters.Get<Page>(0))
					{
						case Page.Result:
							sliderLevel.value = 1;
							break;
						case Page.Fail:
							if (nearMissCoroutine != null)
							{
								StopCoroutine(nearMissCoroutine);
							}
							nearMissCanvasGroup.alpha = 0;
							break;
					}
					break;
				case Message.UnitInstantiated:
					vehicleTraffic = parameters.Get<VehicleTraffic>(0);
					vehicleTraffic.OnMove += OnMove;
					break;
			}
		}

		/// <summary>
		/// Runs two phases of time seconds each. In the first, the label follows the target at full
		/// alpha. In the second, alpha falls as time / fullTime, so with 0.75 and 0.375 left it is
		/// 0.5. A destroyed target ends a phase early, and the label always finishes at alpha 0.
		/// </summary>
		private IEnumerator NearMissCoroutine(Transform target, double value, float time, string text)
		{
			nearMissCaption.text = text;
			nearMissValue.text = '+' + value.ToString();
			float fullTime = time;
			nearMissCanvasGroup.alpha = 1;

			while (time > 0)
			{
				if (target == null)
				{
					break;
				}

				Vector2 position = (target.position + Vector3.up * 5).From3DToUI(MainCamera, UI);

				position.x *= rect.width;
				position.y *= rect.height;

				nearMissParent.anchoredPosition = position;
				time -= Time.deltaTime;
				yield return null;
			}
			time = fullTime;
			while (time > 0)
			{
				if (target == null)
				{
					break;
				}

				Vector2 position = (target.position + Vector3.up * 5).From3DToUI(MainCamera, UI);

				position.x *= rect.width;
				position.y *= rect.height;

				nearMissParent.anchoredPosition = position;
				nearMissCanvasGroup.alpha = time / fullTime;
				time -= Time.deltaTime;
				yield return null;
			}
			nearMissCanvasGroup.alpha = 0;
		}

		private void OnMove(float percent)
		{
			sliderLevel.value = percent;
		}
	}
}
