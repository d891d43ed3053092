using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Локализация: перевод ключей на текущий язык, выбор языка.
    /// </summary>
    public interface ILocalization
    {
        bool TryLocalize(string key, out string translate);

        List<SystemLanguage> GetAvailableLanguages();

        void SetSystemLanguage(SystemLanguage language);
    }
}
