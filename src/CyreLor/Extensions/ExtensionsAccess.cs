/*
 * Each method forwards its arguments unchanged to the matching ExtensionsBase method, so absent
 * keys and services behave exactly as they do there.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Те же методы ExtensionsBase в виде расширений: dictionary.Extract&lt;T&gt;(key), StaticType.X.Instance&lt;T&gt;(),
    /// ReferenceType.X.GetDatas&lt;T&gt;()... (сами ExtensionsBase.* - обычные статические, их зовут и через using static).
    /// </summary>
    public static class ExtensionsAccess
    {
        public static T Extract<T>(this Dictionary<string, object> dictionary, string key)
        {
            return ExtensionsBase.Extract<T>(dictionary, key);
        }

        /// <summary>
        /// ExtensionsBase uses this form itself, as in
        /// StaticType.ReferencesContainer.Instance&lt;IReferencesContainer&gt;(), so the two
        /// classes call into each other.
        /// </summary>
        public static T Instance<T>(this StaticType type)
        {
            return ExtensionsBase.Instance<T>(type);
        }

        public static void AddSubscriber(this StaticType type, ISubscriber subscriber)
        {
            ExtensionsBase.AddSubscriber(type, subscriber);
        }

        public static T GetRefs<T>(this ReferenceType type) where T : ReferenceCollection
        {
            return ExtensionsBase.GetRefs<T>(type);
        }

        public static T GetDatas<T>(this ReferenceType type) where T : DataCollection
        {
            return ExtensionsBase.GetDatas<T>(type);
        }

        /// <summary>
        /// Goes back through GetDatas, so an absent profile service or collection gives null.
        /// </summary>
        public static T GetData<T>(this ReferenceType type, string id) where T : Data
        {
            return ExtensionsBase.GetData<T>(type, id);
        }
    }
}
