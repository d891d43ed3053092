/*
 * Flashes the caption label and closes itself. While the component is enabled, a coroutine toggles
 * the label between red and white every 0.4 seconds. AfterShow passes defaultShowTime to Close
 * through UpdateData.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using CyreLor.UI;
using UnityEngine;

namespace CyreLor.HERO
{
    public class PanelNewTop : Window
    {
        [Range(1f, 10f), SerializeField]
        private int defaultShowTime = 3;

        [SerializeField]
        private TextMeshProUGUI captionLabel;

        private Coroutine blinkerCoroutine;
        private void OnEnable()
        {
            blinkerCoroutine = StartCoroutine(blinker());
        }

        /// <summary>
        /// This stop pairs with the start in OnEnable, so each enable runs a single blinker and a
        /// disabled panel leaves none running.
        /// </summary>
        private void OnDisable()
        {
            if (blinkerCoroutine != null)
            {
                StopCoroutine(blinkerCoroutine);
                blinkerCoroutine = null;
            }
        }

        IEnumerator blinker()
        {
            while (true)
            {
                // Any color other than pure red, including the label's starting color, switches to
                // red first.
                if (captionLabel.color == Color.red)
                {
                    captionLabel.color = Color.white;
                }
                else
                {
                    captionLabel.color = Color.red;
                }

                yield return new WaitForSeconds(0.4f);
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
            UpdateData();
        }

        private void UpdateData()
        {
            Close(defaultShowTime);
        }
    }
}
