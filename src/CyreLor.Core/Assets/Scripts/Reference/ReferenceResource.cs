/*
 * Config for a resource. It adds visibility, a default amount, a page to open on click and a UI
 * item type to the named icon config. The two enums are saved as long values and cast back on
 * load, so saved data holds each enum's underlying number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг иконки монетки.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceResource : Reference
    {
        [SerializeField] private bool isVisible = true;
        [SerializeField] private double defaultValue = 0;
        [SerializeField] private Page pageOnClick;
        [SerializeField] private UIItemType itemType = UIItemType.ItemResource;

        public UIItemType ItemType => itemType;

        public Page PageOnClick => pageOnClick;

        public virtual bool IsVisible => isVisible;
        public double DefaultValue => defaultValue;

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["defaultValue"] = defaultValue;
            result["isVisible"] = isVisible;
            result["pageOnClick"] = (long)pageOnClick;
            result["itemType"] = (long)itemType;
            return result;
        }

        /// <summary>
        /// Expects a non-null dictionary. Reference returns early on null, but the reads below
        /// still run after the base call.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            defaultValue = dictionary.Extract<double>("defaultValue");
            isVisible = dictionary.Extract<bool>("isVisible");
            pageOnClick = (Page)dictionary.Extract<long>("pageOnClick");
            itemType = (UIItemType)dictionary.Extract<long>("itemType");
        }

        public ReferenceResource(Dictionary<string, object> dictionary) : base(dictionary) { }
    }
}
