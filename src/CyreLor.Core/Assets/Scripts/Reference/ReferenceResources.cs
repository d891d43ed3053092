/*
 * Resource config collection that exposes its inspector list of ReferenceResource items as
 * IReference and builds new ones from dictionaries. It also carries two string lists, a default
 * filter and a shop filter, which are read through properties and are not part of any dictionary
 * here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг ресурсов.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceResources : ReferenceCollection
    {
        [SerializeField] private List<ReferenceResource> items;
        [SerializeField] private List<string> defaultFilter;
        [SerializeField] private List<string> filterShops;
        public List<string> FilterShops => filterShops;
        public List<string> DefaultFilter => defaultFilter;
        public override List<IReference> Items => items.Convert<ReferenceResource>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceResource(dictionary);
        }
    }
}
