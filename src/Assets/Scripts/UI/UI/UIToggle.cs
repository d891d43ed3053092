/*
 * Binds a stored boolean setting to whichever Toggle, Slider and Button are assigned, and keeps an
 * image sprite and a translated label in step with it. Start reads the value, pushes it into the
 * controls and then subscribes the change handlers. A button click only flips the toggle or
 * slider, whose change events then run the matching OnChange overload. Each overload sends the
 * optional message, stores the value and mirrors it to the other control.
 */
using CyreLor.ATTRIBUTES;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class UIToggle : UIBase
    {
        #region Serealized fields
        [SerializeField] private Message          message     = Message.None;
        [SerializeField] private Toggle           toggle;
        [SerializeField] private Button           button;
        [SerializeField] private Slider           slider;
        [SerializeField] private Image            targetImage;
        [SerializeField] private Sprite           onOptionSprite;
        [SerializeField] private Sprite           offOptionSprite;
        [SerializeField] private TextMeshProUGUI  targetTextContainer;
        [SerializeField] [ReferenceSelector(ReferenceType.Bools)] private string dataBoolId    = "bools.settings.sound";
        [SerializeField] private string           onTextKey = "On";
        [SerializeField] private string           offTextKey = "Off";
        #endregion

        #region Private fields

        private DataBool data;
        #endregion

        private void Start()
        {
            // If data is null, the button gets no click listener, and the toggle and slider keep
            // their inspector state.
            data = this.GetData<DataBool>(ReferenceType.Bools, dataBoolId);

            if (data != null)
            {
                // These values are set before the listeners are added below, so this first sync
                // sends no message and does not store the value again.
                if (toggle != null)
                    toggle.isOn = data.Value;
                if (slider != null)
                    slider.value = data.Value ? 1 : 0;
                if (button != null)
                    button.onClick.AddListener(OnButtonClick);
            }
            

            if (toggle != null)
                toggle.onValueChanged.AddListener(OnChange);
            if(slider != null)
                slider.onValueChanged.AddListener(OnChange);
            // The shown state comes from the toggle first, then the slider (any value above 0
            // counts as on), then the stored bool, and otherwise is off.
            bool isOn = toggle != null ? toggle.isOn : slider != null ? slider.value > 0 : data != null && data.Value;
            if (targetImage != null)
            {
                // When on but no on sprite is set, the else branch shows the off sprite.
                if(isOn && onOptionSprite != null)
                    targetImage.sprite = onOptionSprite;
                else if(offOptionSprite != null)
                    targetImage.sprite = offOptionSprite;
            }
            
            if (targetTextContainer != null)
                targetTextContainer.text = isOn ? onTextKey.Translate() : offTextKey.Translate();
        }

        private void OnButtonClick()
        {
            if (slider != null)
                slider.value = slider.value == 0 ? 1 : 0;
            if (toggle != null)
                toggle.isOn = !toggle.isOn;
        }

        /// <summary>
        /// Runs on slider changes. Only exactly 1 sends and stores true, while the label and
        /// mirroring use value &gt; 0: for example, 0.5 stores false but shows the on text.
        /// </summary>
        private void OnChange(float value)
        {
            if(message  != Message.None)
                CyreLor.StaticType.UI.Reaction(message, value == 1);
            if(data     != null)
                data.Set(value == 1);
            
            if (targetImage != null)
            {
                if(value == 1)
                    targetImage.sprite = onOptionSprite;
                else if(offOptionSprite != null)
                    targetImage.sprite = offOptionSprite;
            }
            
            // Setting the other control fires its handler once more, and Unity skips the event
            // when the value is unchanged, so the echo stops there.
            if (toggle != null && slider != null)
            {
                slider.value = value > 0 ? 1 : 0;
                toggle.isOn = value > 0;
            }

            if (targetTextContainer != null)
                targetTextContainer.text = value > 0 ? onTextKey.Translate() : offTextKey.Translate();
        }

        /// <summary>
        /// Runs on toggle changes.
        /// </summary>
        private void OnChange(bool value)
        {
            if(message  != Message.None)
                CyreLor.StaticType.UI.Reaction(message, value);
            if(data     != null)
                data.Set(value);
            
            if (targetImage != null)
            {
                if(value && onOptionSprite != null)
                    targetImage.sprite = onOptionSprite;
                else if(offOptionSprite != null)
                    targetImage.sprite = offOptionSprite;
            }
            
            if (toggle != null && slider != null)
            {
                slider.value = value ? 1 : 0;
                toggle.isOn = value;
            }
            
            
            if (targetTextContainer != null)
                targetTextContainer.text = value ? onTextKey.Translate() : offTextKey.Translate();
        }
    }
}
