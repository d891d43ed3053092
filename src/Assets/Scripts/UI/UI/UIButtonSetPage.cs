/*
 * Button component that sends Message.RequestPage with its configured Page to the UI service when
 * clicked; the Page property can change the target at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    /// <summary>
    /// Кнопка страницы: по нажатию запрашивает у UI свою страницу (Message.RequestPage).
    /// </summary>
    public class UIButtonSetPage : MonoBehaviourBase
    {
        [SerializeField] private Button button;
        [SerializeField] private Page   page = Page.None;

        public Button ButtonObject => button;

        public Page Page
        {
            get => page;
            set => page = value;
        }

        private void Awake()
        {
            // The listener is added in Awake, so button must already be assigned in the inspector;
            // a null button throws NullReferenceException here.
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            // Sends the page held at click time, so a later Page assignment applies from the next
            // click on.
            Reaction(StaticType.UI, Message.RequestPage, page);
        }
    }
}
