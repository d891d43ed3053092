/*
 * Shows a temporary caption panel whose label blinks between red and white while it is enabled,
 * and which closes itself a set number of seconds after being shown. The blink coroutine starts in
 * OnEnable and is stopped in OnDisable, so it runs only while the object is active. AfterShow
 * passes the close timeout to the base Window.
 */
using System.Collections;
using CyreLor.UI;
using TMPro;
using UnityEngine;

namespace CyreLor.CROWD
{
    public class PanelNewIsland : Window
    {
        [SerializeField] private TextMeshProUGUI captionLabel;
        [SerializeField, Range(1, 10)] private int defaultShowTime = 3;
        private Coroutine blinkerCoroutine;

        private void OnEnable()
        {
            this.blinkerCoroutine = this.StartCoroutine(this.blinker());
        }

        private void OnDisable()
        {
            if (this.blinkerCoroutine != null)
            {
                this.StopCoroutine(this.blinkerCoroutine);
                this.blinkerCoroutine = null;
            }
        }

        /// <summary>
        /// Alternates the caption colour every 0.4 seconds. Red becomes white, and any other colour
        /// becomes red, so a label that starts white turns red on the first step.
        /// </summary>
        private IEnumerator blinker()
        {
            while (true)
            {
                if (this.captionLabel.color == Color.red)
                {
                    this.captionLabel.color = Color.white;
                }
                else
                {
                    this.captionLabel.color = Color.red;
                }
                yield return new WaitForSeconds(.4f);
            }
        }
        protected override void Awake()
        {
            base.Awake();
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

        private void UpdateData()
        {
            // Passes defaultShowTime (1 to 10, default 3) as the close timeout.
            this.Close(defaultShowTime);
        }
    }
}
