// Stand-in for TMPro.TMP_InputField: text that the player's `type` enters (onValueChanged, then onEndEdit), mirrored
// into its text component; shown as input "...".
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, UnityStandIn.ITextInput, UnityStandIn.IShown
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected int m_CharacterLimit;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public TMP_Text textComponent
        {
            get => m_TextComponent;
            set
            {
                m_TextComponent = value;
                ShowText();
            }
        }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        protected override void OnEnable() => ShowText();

        private void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value)
                return;
            m_Text = value;
            ShowText();
            if (sendCallback)
                m_OnValueChanged.Invoke(m_Text);
        }

        private void ShowText()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
        }

        // The player's `type`: the text as typed, then the end of the edit.
        public void Enter(string input)
        {
            if (!IsActive() || !IsInteractable())
                return;
            text = input;
            m_OnEndEdit.Invoke(m_Text);
        }

        public string Describe() => $"input \"{Graphic.Shown(m_Text)}\"" + (IsActive() && IsInteractable() ? "" : " (disabled)");
    }
}
