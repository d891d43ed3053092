/*
 * Displays a combo value and closes itself after a countdown. AfterShow stores the value from
 * parameter 0 and resets counter to showTime. UpdateData then writes the text and restarts a
 * one-second Wait coroutine, which lowers counter and either closes the window or calls UpdateData
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using CyreLor.UI;
using UnityEngine;

namespace CyreLor.HERO
{
    public class PanelCombo : Window
    {
        [Range(1f, 59f), SerializeField]
        private int showTime = 9;

        [SerializeField]
        private TextMeshProUGUI comboValueText;

        private int counter;
        private int comboValue;

        private Coroutine wait;

        private IEnumerator Wait()
        {
            yield return new WaitForSeconds(1);
            counter--;
            // With showTime 9, counter falls from 9 to 0 over nine one-second ticks, and
            // Close(-1f) follows the ninth tick.
            if (counter < 1)
            {
                Close(-1f);
            }
            else
            {
                UpdateData();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            comboValue = parameters.Get<int>(0);
            counter = showTime;
            UpdateData();
        }

        private void UpdateData()
        {
            if (comboValueText != null)
            {
                comboValueText.text = comboValue.ToString();
            }

            // Stopping the earlier Wait keeps one countdown running when AfterShow restarts the
            // count.
            if (wait != null)
            {
                StopCoroutine(wait);
                wait = null;
            }
            wait = StartCoroutine(Wait());
        }
    }
}
