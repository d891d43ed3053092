/*
 * Keeps one language's key-to-text table in memory. Awake picks the language and loads its table.
 * SetSystemLanguage saves the choice in PlayerPrefs, reloads the table and asks the UI to
 * retranslate everything. A missing resource file leaves an empty table, so every lookup returns
 * false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace CyreLor.Localization
{
    /// <summary>
    /// Переводы текущего языка из Resources/{path}/{язык} (JSON: ключ - текст). Язык: выбранный игроком,
    /// иначе системный, если он есть среди доступных, иначе первый из них.
    /// </summary>
    public class LocalizationSystem : StaticBehaviour, ILocalization
    {
        private const string LanguageKey = "language";

        [SerializeField] private string path = "Localization";
        [SerializeField] private List<SystemLanguage> languages = new List<SystemLanguage> { SystemLanguage.English };

        private Dictionary<string, string> translations = new Dictionary<string, string>();

        public override StaticType StaticType => StaticType.Localization;

        public bool TryLocalize(string key, out string translate)
        {
            translate = null;
            // A null key is rejected here because Dictionary.TryGetValue throws on null.
            return key != null && translations.TryGetValue(key, out translate);
        }

        public List<SystemLanguage> GetAvailableLanguages()
        {
            // Returns a copy so callers cannot change the configured list.
            return new List<SystemLanguage>(languages);
        }

        public void SetSystemLanguage(SystemLanguage language)
        {
            // The choice is stored as the enum name, for example "German", and Awake reads it back
            // with Enum.TryParse.
            PlayerPrefs.SetString(LanguageKey, language.ToString());
            PlayerPrefs.Save();
            Load(language);
            // The UI is told only after the new table is loaded, so retranslation reads the new
            // texts.
            StaticType.UI.Reaction(Message.TranslateAll);
        }

        protected override void Awake()
        {
            base.Awake();
            // A saved language missing from the list is ignored: with saved French, list English
            // and German, and system Spanish, English (the first entry) is chosen.
            if (Enum.TryParse(PlayerPrefs.GetString(LanguageKey), out SystemLanguage saved) && languages.Contains(saved))
                Load(saved);
            else
                Load(languages.Contains(Application.systemLanguage) ? Application.systemLanguage : languages[0]);
        }

        private void Load(SystemLanguage language)
        {
            // The default path and English give "Localization/English".
            var text = Resources.Load<TextAsset>(path + "/" + language);
            translations = text == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(text.text);
        }
    }
}
