/*
 * Base window for farm screens: it lazily fetches the shared farm data and decides its own
 * visibility from page-change messages. A non-permanent window shows itself only when the
 * requested page is one of its pages, and it records which page to return to on close.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor.FARM;
using System;
using System.Linq;

namespace CyreLor.UI
{
    public class WindowFarm : Window
    {
        [SerializeField]
        private bool permanent;

        private DataFarm farm;

        /// <summary>
        /// Resolved on first access and cached in the farm field.
        /// </summary>
        protected DataFarm Farm 
        { 
            get 
            {
                if (farm == null)
                {
                    farm = ExtensionsBase.GetDatas<DataFarm>(ReferenceType.Farm);
                }
                return farm;
            }
        }

        /// <summary>
        /// Permanent windows skip this, so SetPage never hides them. Others call Show(false) for
        /// any page not in their list.
        /// </summary>
        public override void Reaction(Message message, params object[] parameters)
        {
            if (!permanent && message == Message.SetPage)
            {
                Page page = ExtensionMethods.Get<Page>(parameters, 0);
                bool show = pages.Contains(page);
                if (show)
                {
                    Page thisPageOnClose = ExtensionMethods.Get<Page>(parameters, 1);
                    // Page.None as the second parameter means no return page was given, so the
                    // configured default is used.
                    if (thisPageOnClose != Page.None)
                    {
                        pageOnClose = thisPageOnClose;
                    }
                    else
                    {
                        pageOnClose = defaultPageOnClose;
                    }
                }
                Show(show, parameters);
            }
        }
    }
}
