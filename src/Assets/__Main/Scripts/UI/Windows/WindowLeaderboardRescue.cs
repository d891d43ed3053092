/*
 * Showing the window runs the base AfterShow and then UpdateInfo. UpdateInfo's body is empty, so
 * the window does no drawing of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    public class WindowLeaderboardRescue : Window
    {
        [SerializeField] RectTransform placer;

        List<IUIItem> items;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            UpdateInfo();
        }

        private void UpdateInfo()
        {
        }
    }
}
