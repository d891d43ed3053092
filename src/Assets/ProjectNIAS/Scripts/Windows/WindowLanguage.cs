/*
 * Language picker that builds one button per language the localization service reports. It reuses
 * the prefab as the first button and clones more under the same parent as needed. Picking a
 * language applies it and returns to the settings page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyreLor.Localization;

namespace CyreLor.UI
{
    public class WindowLanguage : Window
    {
        [SerializeField]
        private Button buttonPrefab;
        [SerializeField]
        private Button btnClose;

        private List<Button> buttons = new List<Button>();
        private List<SystemLanguage> langs = new List<SystemLanguage>();

        protected override void Init()
        {
            base.Init();

            // In edit mode the close listener is never added.
            if (!Application.isPlaying)
            {
                return;
            }

            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Settings));
        }

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            base.AfterShow(parameters);

            //ask loc about available langs
            langs = ExtensionsBase.Instance<ILocalization>(StaticType.Localization).GetAvailableLanguages();

            // The prefab instance itself becomes the first button; later ones are clones placed
            // beside it.
            if (buttons.Count == 0)
            {
                buttons.Add(buttonPrefab);
            }

            Button button = null;
            for (int i = 0; i < langs.Count; i++)
            {
                if (buttons.Count > i)
                {
                    button = buttons[i];
                }
                else
                {
                    button = Instantiate(buttonPrefab.gameObject, buttonPrefab.transform.parent).GetComponent<Button>();
                    buttons.Add(button);
                }

                // The loop variable is copied so each lambda captures its own index. Capturing i
                // directly would give every button the final value, langs.Count.
                int temp = i;
                string lang = langs[i].ToString();
                // These two enum values get custom label keys ("language_LatAm",
                // "language_Brasilian"). Every other language uses its enum name, e.g.
                // "language_English".
                switch (langs[i])
                {
                    case SystemLanguage.Catalan:
                        lang = "LatAm";
                        break;
                    case SystemLanguage.Unknown:
                        lang = "Brasilian";
                        break;
                    default:
                        break;
                }
                button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(ExtensionMethods.Translate("language_" + lang));
                // Buttons are reused across shows, so old listeners are cleared first to keep one
                // pick handler per button.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => OnPick(temp));
            }
        }

        private void OnPick(int i)
        {
            ExtensionsBase.Instance<ILocalization>(StaticType.Localization).SetSystemLanguage(langs[i]);
            StaticType.UI.Reaction(Message.RequestPage, Page.Settings);
        }
    }
}
