/*
 * A window that shows server and local data side by side and lets the player pick one. A click on
 * either view sends its matching message to the UI and closes the window. Awake wires the views,
 * and AfterShow fills them from the first two show parameters.
 */
namespace CyreLor.UI
{
    using System.Collections.Generic;
    using CyreLor;
    using UnityEngine;

    public class WindowServerData : Window
    {
        [SerializeField] private DataView serverView;
        [SerializeField] private DataView localView;

        protected override void Awake()
        {
            base.Awake();
            serverView.Attach();
            localView.Attach();
            serverView.OnClick += OnServerClick;
            localView.OnClick += OnLocalClick;
        }

        private void OnServerClick()
        {
            ExtensionsBase.Reaction(StaticType.UI, Message.ServerClick);
            Close(-1f);
        }

        private void OnLocalClick()
        {
            ExtensionsBase.Reaction(StaticType.UI, Message.LocalClick);
            Close(-1f);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // Parameter 0 fills the server view and parameter 1 the local view, both as
            // string-to-object dictionaries.
            serverView.Set(parameters.Get<Dictionary<string, object>>(0));
            localView.Set(parameters.Get<Dictionary<string, object>>(1));

        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }
    }
}
