/*
 * A window whose action button announces SiloReceived on the UI channel and then asks for the Base
 * page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    public class WindowSiloReceive : Window
    {
        [SerializeField]
        private Button btnClose;

        [SerializeField]
        private Button btnAction;

        protected override void Init()
        {
            // Outside play mode, both base.Init and the listener setup are skipped, so no click
            // handler is added in the editor.
            if (!Application.isPlaying)
                return;
            base.Init();
            btnAction.onClick.AddListener(Action);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
        }

        private void Action()
        {
            // Sends SiloReceived before the page request, so listeners see the receipt before the
            // page changes.
            this.Reaction(StaticType.UI, Message.SiloReceived);
            this.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
        }

    }
}
