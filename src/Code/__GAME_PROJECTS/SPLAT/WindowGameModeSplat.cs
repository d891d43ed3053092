/*
 * Game-mode overlay for splat with a delayed skip button. Each show resets the button to its start
 * position, disabled; after timeToSkip seconds it slides to the target in 0.5 seconds and becomes
 * enabled. A click plays a scale tween, then an ad payment; on success the field's game ends and
 * the unit plays its completion effects.
 */
using CyreLor;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.SPLAT
{
	public class WindowGameModeSplat : Window
	{
		[SerializeField] Button buttonSkip;
		[SerializeField] RectTransform startPosition;
		[SerializeField] RectTransform targetPosition;
		[SerializeField] ReferencePriceAds priceSkipAds;
		[SerializeField] float timeToSkip = 15;

		UnitSplat unit;


		protected override void AfterShow(params object[] parameters)
		{

			base.AfterShow(parameters);

			buttonSkip.transform.StopAllTweens();
			buttonSkip.transform.localPosition = startPosition.localPosition;
			buttonSkip.interactable = false;

			StartCoroutine(Timer());
		}

		private System.Collections.IEnumerator Timer()
		{
			yield return new WaitForSeconds(timeToSkip);
			buttonSkip.transform.TweenPosition(OnEndTween, targetPosition.localPosition, 0.5f);
		}

		private void OnEndTween()
		{
			buttonSkip.interactable = true;
			// Removing before adding keeps a single listener across repeated shows.
			buttonSkip.onClick.RemoveListener(OnSkipClick);
			buttonSkip.onClick.AddListener(OnSkipClick);
		}

		private void OnSkipClick()
		{
			buttonSkip.transform.TweenScale(OnEndTweenClick);
		}

		private void OnEndTweenClick()
		{
			priceSkipAds.Pay(Payer, OnPay);
		}

		private void OnPay(bool result)
		{
			if (result)
			{
				FindObjectOfType<FieldSplat>().EndGame();

				if (unit == null)
				{
					unit = FindObjectOfType<UnitSplat>();
				}

				unit.PlayEffectsCompete();
			}
		}
	}
}
