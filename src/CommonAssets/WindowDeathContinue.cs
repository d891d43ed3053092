/*
 * Runs a death-continue countdown. When the window is shown, it counts down once per second from
 * showTime; when the count runs out, it closes and asks the UI for the result page. Pressing the
 * button plays a scale tween and then asks the ads price to pay. A successful payment requests the
 * battle page and sends the return-to-battle message. The countdown starts only when a price asset
 * is assigned.
 */
using System;
using System.Collections;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowDeathContinue : Window
    {

        [SerializeField] private Button showADSButton;
        [SerializeField] private TextMeshProUGUI timeText;
        [SerializeField, Range(1, 59)] private int showTime = 9;
        [SerializeField] private ReferencePriceAds priceADS;
        private int counter;
        private Coroutine wait;
		/// <summary>
		/// Each pass waits one second, shows the current counter and then decrements it. With
		/// showTime 9 the text reads 9, 8, down to 1, and the loop exits once counter reaches 0,
		/// about nine seconds after showing.
		/// </summary>
		private IEnumerator Wait()
        {
			do
			{
				Debug.LogError("Death continue counter before" + counter);
				yield return new WaitForSeconds(1);
				Debug.LogError("Death continue counter after" + counter);
				if (timeText != null)
				{
					timeText.text = counter.ToString();
				}
				counter--;
			} while (counter >= 1);

			Close();
			UI.Reaction(Message.RequestPage, Page.Result);
		}

		private void OnTweenADSButton() => showADSButton.transform.TweenScale(OnADSClick);

        /// <summary>
        /// Only a true result acts; a false result leaves the countdown running.
        /// </summary>
        private void OnPayed(bool state)
        {
            if(state)
            {
                UI.Reaction(Message.RequestPage, Page.Battle);
                UI.Reaction(Message.ToBattle);
            }
        }

        private void OnADSClick()
        {
            priceADS.Pay(Payer, OnPayed);
        }

        protected override void Awake()
        {
            base.Awake();
            if (showADSButton != null)
            {
                showADSButton.onClick.AddListener(OnTweenADSButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            this.UpdateData();
        }

        public override void Close(float timeout = -1)
        {
            base.Close();
        }

        private void UpdateData()
        {
            if(priceADS != null)
            {
                // Stops any countdown left from an earlier show, so re-showing restarts from
                // showTime instead of running two coroutines that both decrement the same counter.
                if(wait != null)
                {
                    StopCoroutine(wait);
                    this.wait = null;
                }
            counter = showTime;
            this.wait = StartCoroutine(this.Wait());
            }
        }
    }
}
