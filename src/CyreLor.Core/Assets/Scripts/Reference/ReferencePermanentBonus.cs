/*
 * Config of one permanent bonus: where it is sold and the collection of its grades. The place enum
 * is stored as a long. The grades go through the collection's own Serialize and Deserealize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг постоянного бонуса: его уровни и где он продаётся.
    /// Текущий уровень хранится в данных (DataPermanentBonus).
    /// </summary>
    [Serializable]
    public class ReferencePermanentBonus : Reference
    {
        [SerializeField] private BonusPlace place;
        [SerializeField] private ReferenceBonusGrades grades;

        public BonusPlace Place => place;
        public ReferenceBonusGrades Grades => grades;

        public ReferencePermanentBonus() { }
        public ReferencePermanentBonus(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            // Stored as a long, and Deserealize casts it back to BonusPlace.
            result["place"] = (long)place;
            result["grades"] = grades.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            place = (BonusPlace)dictionary.Extract<long>("place");
            // Each load creates a new collection, so its level lookup starts empty and is built
            // from the loaded grades.
            grades = new ReferenceBonusGrades();
            grades.Deserealize(dictionary.Extract<Dictionary<string, object>>("grades"));
        }
    }
}
