/*
 * Sends each value change of the referenced slider to the UI hub as the configured message,
 * ZoomPercent by default, with the new value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class UISlider : UIBase
    {
        [SerializeField] private Slider  slider;
        [SerializeField] private Message message = Message.ZoomPercent;

        private void Awake()
        {
            slider.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(float value)
        {
            CyreLor.StaticType.UI.Reaction(message, value);
        }
    }
}
