/*
 * Base config that carries an icon name, stored under the "icon" key, and builds variant icon
 * names by appending suffixes. Subclasses extend Serialize and Deserealize by calling the base
 * first and then adding their own keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Ссылка на иконку.
    /// </summary>
    public abstract class ReferenceIcon : ReferenceBase
    {
        /// <summary>
        /// Сформировать имя иконки.
        /// </summary>
        /// <param name="type"> Тип иконки. </param>
        /// <param name="quality"> Качество. </param>
        public virtual string GetIcon(string type, string quality = "")
        {
            // Empty parts add no separator. Icon "coin" with type "big" and quality "" gives
            // "coin_big"; with type "" and quality "gold" it gives "coin_gold".
            return Icon + (type.IsNullOrEmpty() ? "" : "_" + type) + (quality.IsNullOrEmpty() ? "" : "_" + quality);
        }
        public virtual string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
            }
        }
        [SerializeField]
        private string icon = "";

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["icon"] = icon;
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            // A null dictionary returns before the base call, so neither base fields nor icon
            // change.
            if (dictionary == null) { return; }

            base.Deserealize(dictionary);
            icon = dictionary.Extract<string>("icon");
        }

        public ReferenceIcon(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceIcon() : base() { }
    }
}
