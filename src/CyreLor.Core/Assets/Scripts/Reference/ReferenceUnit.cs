/*
 * Config of a merge unit: level, Settings values, buy prices in a regular resource and in gems, a
 * purchase requirement, a reward when the unit appears by merging, and an upgrade target with ads
 * and gem prices. NextUnit finds the unit whose level is one higher by scanning the unit
 * references and caches it. LevelUpUnit looks up the upgrade target by id on each read. GetPrice
 * returns the regular price when it passes its check for the payer and the gem price otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг юнита для слияния: уровень, доход и скорость, цены покупки и улучшения, требование для покупки.
    /// </summary>
    [Serializable]
    public class ReferenceUnit : Reference
    {
        [SerializeField] private long level = 0;
        [SerializeField] private Settings settings;
        [SerializeField] private ReferencePriceResource price;
        [SerializeField] private ReferencePriceResource inGemsPrice;
        /// <summary>
        /// Read as Requrement, for example when looking for the highest unit that can already be
        /// bought.
        /// </summary>
        [SerializeField] private RequirementUnitLevel requirement;
        [SerializeField] private ReferenceRewardUniversal rewardOnCreate;
        /// <summary>
        /// Id of the upgrade target; LevelUpUnit looks it up on each read.
        /// </summary>
        [SerializeField] private string levelUpUnit = "";
        [SerializeField] private ReferencePriceAds adsPriceLevelUp;
        [SerializeField] private ReferencePriceResource inGemsPriceLevelUp;

        /// <summary>
        /// Not serialized; filled the first time NextUnit finds a match.
        /// </summary>
        [NonSerialized] private ReferenceUnit nextUnit;

        public long Level => level;
        public Settings Settings => settings;
        /// <summary> Требование (уровень юнита), чтобы купить юнит в магазине. </summary>
        public RequirementUnitLevel Requrement => requirement;
        /// <summary> Награда, когда юнит получен слиянием. </summary>
        public ReferenceRewardUniversal RewardOnCreate => rewardOnCreate;
        public ReferencePriceAds AdsPriceLevelUp => adsPriceLevelUp;
        public ReferencePriceResource InGemsPriceLevelUp => inGemsPriceLevelUp;

        public string IconSlot => GetIcon("slot");
        public string IconHidden => GetIcon("hidden");
        public string IconAction => GetIcon("action");

        /// <summary> Юнит следующего уровня (null у последнего). </summary>
        public ReferenceUnit NextUnit
        {
            get
            {
                // Stays null when no unit has level + 1, so for the top unit the scan repeats on
                // every read.
                if (nextUnit == null)
                {
                    // Casts every item to ReferenceUnit and takes the first whose Level is exactly
                    // one above this one. Example: level 4 matches the first unit with level 5.
                    foreach (ReferenceUnit unit in ReferenceType.Units.GetRefs<ReferenceCollection>().Items)
                    {
                        if (unit.Level == level + 1)
                        {
                            nextUnit = unit;
                            break;
                        }
                    }
                }
                return nextUnit;
            }
        }

        /// <summary> Юнит, в который этот улучшается за рекламу или кристаллы. </summary>
        public ReferenceUnit LevelUpUnit => ReferenceType.Units.GetRef<ReferenceUnit>(levelUpUnit);

        /// <summary>
        /// Цена покупки: обычная, пока игроку её хватает, иначе - в кристаллах.
        /// </summary>
        public ReferencePrice GetPrice(IPayer payer)
        {
            // Only the regular price is checked. The gem price is returned without any check, so
            // the caller still has to decide whether it can be paid.
            if (price.Check(payer))
            {
                return price;
            }
            return inGemsPrice;
        }

        public ReferenceUnit() { }
        public ReferenceUnit(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            // Each key here matches the one Deserealize reads, and every nested object must be
            // non-null.
            result["level"] = level;
            result["settings"] = settings.Serialize();
            result["price"] = price.Serialize();
            result["inGemsPrice"] = inGemsPrice.Serialize();
            result["requirement"] = requirement.Serialize();
            result["rewardOnCreate"] = rewardOnCreate.Serialize();
            result["levelUpUnit"] = levelUpUnit;
            result["adsPriceLevelUp"] = adsPriceLevelUp.Serialize();
            result["inGemsPriceLevelUp"] = inGemsPriceLevelUp.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            level = dictionary.Extract<long>("level");
            settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            price = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("price"));
            inGemsPrice = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("inGemsPrice"));
            requirement = new RequirementUnitLevel(dictionary.Extract<Dictionary<string, object>>("requirement"));
            rewardOnCreate = new ReferenceRewardUniversal(dictionary.Extract<Dictionary<string, object>>("rewardOnCreate"));
            // The raw id is stored; it is resolved to a unit only through LevelUpUnit.
            levelUpUnit = dictionary.Extract<string>("levelUpUnit");
            adsPriceLevelUp = new ReferencePriceAds(dictionary.Extract<Dictionary<string, object>>("adsPriceLevelUp"));
            inGemsPriceLevelUp = new ReferencePriceResource(dictionary.Extract<Dictionary<string, object>>("inGemsPriceLevelUp"));
        }
    }
}
