/*
 * Tracks a permanent bonus level, Grade, against the level table of its ReferencePermanentBonus,
 * and reads bonus values from the entry for the current level. Buy moves up one level only when a
 * next level exists and its price is paid, while Reward adds the price amount to Grade directly.
 * Both paths call Send after changing Grade, and Grade round-trips through the "grade" key on save
 * and load.
 */
using CyreLor;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataPermanentBonus : Data
    {
        public long Grade { get; set; }

        /// <summary>
        /// The value comes from the level entry found by CurrentGrade, so it changes as soon as
        /// Grade changes.
        /// </summary>
        public override float GetBonus(SettingName settingName)
        {
            return CurrentGrade.Settings[settingName].current;
        }


        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            // The amount is cast to long, so any fractional part is dropped. For example, 2.7 adds
            // 2. The count argument is not used.
            Grade += (long)price.GetAmount(payer);
            Send();
            return true;
        }

        public bool Buy(IPayer payer)
        {
            var nextGrade = NextGrade;
            // Nothing is charged at the top level, where NextGrade is null, and Grade moves up
            // only after Pay succeeds.
            if (nextGrade == null || !nextGrade.Price.Pay(payer)) return false;
            Grade = Grade + 1;
            Send();
            return true;
        }

        public DataPermanentBonus(string id, IReference reference) : base(id, reference)
        {
        }
        public DataPermanentBonus(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Grade = data.Extract<long>("grade");
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["grade"] = Grade;
            return dict;
        }

        public ReferenceBonusGrade NextGrade
        {
            get
            {
                // Looks up level Grade + 1. For example, with levels 0 to 3 and Grade 3, the
                // result is null.
                if (Reference.Grades.ItemsByLevel.ContainsKey(Grade + 1))
                {
                    return Reference.Grades.ItemsByLevel[Grade + 1];
                }
                return null;
            }
        }

        public ReferenceBonusGrade CurrentGrade
        {
            get
            {
                if (Reference.Grades.ItemsByLevel.ContainsKey(Grade))
                {
                    return Reference.Grades.ItemsByLevel[Grade];
                }
                // A missing level is logged and null is returned instead of throwing.
                Debug.LogError("Try to get empty Grade with key " + Grade + " from ReferenceBonusGrade " + Reference.Id);

                return null;
            }
        }

        public new ReferencePermanentBonus Reference { get { return (ReferencePermanentBonus)base.Reference; } }
    }
}
