/*
 * Holds a tower's upgrade level and maps it onto a grade from the reference's grade list. Level
 * rises through paid upgrades or through rewards, each followed by Send, and round-trips through
 * serialization under the "level" key.
 */
using System.Runtime;
using System.Collections.Generic;
using UnityEngine;


namespace CyreLor
{
    using static ExtensionsBase;

    public class DataTowerHero : Data
    {
        private DataPurchase dataPurchase;

        public long Level { get; set; }


        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            // Adds the reward amount straight onto Level with no upper bound; CurrentGrade clamps
            // its index, so a level past the end still reads the last grade.
            Level += (long)price.GetAmount(payer);
            Send();
            return base.Reward(price, payer);
        }

        public new ReferenceTowerHero Reference => (ReferenceTowerHero)base.Reference;

        public bool Max => CurrentGrade.Order >= Reference.Grades.Items.Count - 1;

        public ReferenceTowerGradeHero CurrentGrade
        {
            get
            {
                // With three grades and Level 5, the index is min(2, 5) = 2.
                return (ReferenceTowerGradeHero)Reference.Grades.Items[(int)Mathf.Min(Reference.Grades.Items.Count - 1, Level)];
            }
        }

        public bool Upgrade(IPayer payer)
        {
            // Stops upgrades at the last grade: with three grades, Level cannot go past 2 this
            // way.
            if (Level >= Reference.Grades.Items.Count - 1)
            {
                return false;
            }

            // The price is the one of the grade being left; on a failed payment Level stays
            // unchanged and Send is not called.
            if(!CurrentGrade.Price.Pay(payer))
            {
                return false;
            }

            Level++;
            Send();
            return true;
        }

        public DataTowerHero(string id, IReference reference) : base(id, reference)
        {
        }

        public DataTowerHero(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            // Reads the same "level" key that Serialize writes.
            Level = Extract<long>(data, "level");
        }
        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["level"] = (object)Level;
            return data;
        }
    }
}
