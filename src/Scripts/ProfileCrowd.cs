/*
 * Holds the crowd-mode player profile: six data collections added on top of those from
 * ProfileBase. GetCollections exposes them as a list, Serialize and Deserealize store each one
 * under its own key, and GetDatas fetches one by ReferenceType, falling back to the base profile
 * for any other type.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class ProfileCrowd : ProfileBase
    {
        private DataUnitsCrowd units = new DataUnitsCrowd();
        private DataQuests quests = new DataQuests();
        private DataRewardsCounter rewardsCounter = new DataRewardsCounter();
        private DataTops tops = new DataTops();
        private DataEffectsCrowd effects = new DataEffectsCrowd();
        private DataPurchases purchases = new DataPurchases();

        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> result = base.GetCollections();
            result.Add(units);
            result.Add(quests);
            result.Add(rewardsCounter);
            result.Add(tops);
            result.Add(effects);
            result.Add(purchases);
            return result;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            // Base data loads first. Each collection then reads its own key, and Loaded runs only
            // after all six are filled.
            base.Deserealize(data);
            units.Load("units", data);
            quests.Load("quests", data);
            rewardsCounter.Load("rewardsCounter", data);
            tops.Load("tops", data);
            effects.Load("effects", data);
            purchases.Load("purchases", data);
            Loaded();
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            // These keys match the ones read in Deserealize; renaming one breaks loading of saved
            // profiles.
            data["units"] = units.Serialize();
            data["quests"] = quests.Serialize();
            data["rewardsCounter"] = rewardsCounter.Serialize();
            data["tops"] = tops.Serialize();
            data["effects"] = effects.Serialize();
            data["purchases"] = purchases.Serialize();
            return data;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Units:
                    // The as cast yields null when T does not match the collection's type.
                    return units as T;
                case ReferenceType.Quests:
                    return quests as T;
                case ReferenceType.RewardsCounter:
                    return rewardsCounter as T;
                case ReferenceType.Tops:
                    return tops as T;
                case ReferenceType.Effects:
                    return effects as T;
                case ReferenceType.Purchases:
                    return purchases as T;
            }
            // Any type without a case here is resolved by the base profile.
            return base.GetDatas<T>(type);
        }
    }
}
