/*
 * A serializable view that fills a list of text fields from a dictionary's values. On a button
 * press it plays a ping-pong scale tween and raises OnClick only after that tween ends.
 */
namespace CyreLor.UI
{
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class DataView
    {
        [SerializeField] private List<TextMeshProUGUI> dataTexts;
        [SerializeField] private Button button;

        public Action OnClick { get; set; }

        /// <summary>
        /// Until this runs, button presses do not reach OnClickMethod.
        /// </summary>
        public void Attach()
        {
            button.onClick.AddListener(OnClickMethod);
        }

        public void Set(Dictionary<string, object> values)
        {
            int index = 0;

            foreach (KeyValuePair<string, object> pair in values)
            {
                // Values fill the texts in the dictionary's enumeration order, so the dictionary
                // must not hold more entries than there are texts.
                dataTexts[index].text = pair.Value.ToString();

                index++;
            }
        }

        private void OnClickMethod()
        {
            button.transform.TweenScale(AfterTween, TweenMode.PingPong);
        }

        private void AfterTween()
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }
    }
}
