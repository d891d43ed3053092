/*
 * Chooses music by UI page. Each serialized PageMusicSettings pairs a Page with a placement name,
 * and on a SetPage message the controller plays the placement mapped to the page passed as the
 * first parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class PageMusicSettings
    {
        [SerializeField]
        private Page page = Page.Base;

        public Page Page
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Default placement name; it must match a MusicSetting placement in the base controller,
        /// or Play logs an error.
        /// </summary>
        [SerializeField]
        private string music = "menu";

        public string Music
        {
            get
            {
                return this.music;
            }
        }
    }

    public class MusicControllerSetPage : MusicController
    {
        [SerializeField]
        private PageMusicSettings[] settingsPages;

        private Dictionary<Page, PageMusicSettings> dictionary;

        protected Dictionary<Page, PageMusicSettings> Dictionary
        {
            get
            {
                if (this.dictionary == null)
                {
                    // Filled once on first access; if two entries share a page, the later one
                    // replaces the earlier.
                    this.dictionary = new Dictionary<Page, PageMusicSettings>();

                    foreach (PageMusicSettings settings in this.settingsPages)
                    {
                        this.dictionary[settings.Page] = settings;
                    }
                }

                return this.dictionary;
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            if (message == Message.SetPage)
            {
                // A page with no entry leaves the current music playing unchanged.
                if (this.Dictionary.TryGetValue(parameters.Get<Page>(0), out PageMusicSettings settings))
                {
                    if (settings != null)
                    {
                        this.Play(settings.Music);
                    }
                }
            }
        }
    }
}
