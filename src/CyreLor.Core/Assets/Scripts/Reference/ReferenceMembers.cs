using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг дружение.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceMembers : ReferenceCollection
    {
        [SerializeField] private List<ReferenceMember> items;
        public override List<IReference> Items => items.Convert<ReferenceMember>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceMember(dictionary);
        }
    }
}
