/*
 * Tower reference that owns its list of upgrade grades and carries them through the dictionary
 * form under the "grades" key.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
namespace CyreLor
{
    using static ExtensionsBase;

    [Serializable]
    public class ReferenceTowerHero : Reference
    {
        [SerializeField] private ReferenceTowerGradesHero grades;

        public ReferenceTowerGradesHero Grades => grades;

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["grades"] = grades.Serialize();
            return serialize;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            // With no grades yet, a new collection is built from the nested dictionary. Otherwise,
            // the existing collection deserializes that dictionary itself and stays the same
            // object.
            if (grades == null)
            {
                grades = new ReferenceTowerGradesHero(Extract<Dictionary<string, object>>(dictionary, "grades"));
                return;
            }
            grades.Deserealize(Extract<Dictionary<string, object>>(dictionary, "grades"));
        }
        public ReferenceTowerHero(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }


    }
}
