/*
 * Member config that adds no fields. Its Serialize and Deserealize only call ReferenceBase, and it
 * has a parameterless constructor besides the dictionary one.
 */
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
    public class ReferenceMember : ReferenceBase
    {
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
        }
        public ReferenceMember() { }
        public ReferenceMember(Dictionary<string, object> dictionary) : base (dictionary) { }
    }
}
