using System.Collections.Generic;

namespace CyreLor
{
    public class ProfileHero : ProfileBase
    {
        private DataUnitsHero units = new DataUnitsHero();

        private DataLootBoxes roulettes = new DataLootBoxes();

        private DataSeasons seasons = new DataSeasons();

        private DataTowersHero towers = new DataTowersHero();

        private DataRewardsCounter counterRewards = new DataRewardsCounter();

        protected override List<DataCollection> GetCollections()
        {
            List<DataCollection> list = base.GetCollections();
            list.Add(units);
            list.Add(roulettes);
            list.Add(seasons);
            list.Add(towers);
            list.Add(counterRewards);
            return list;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                default:
                    return base.GetDatas<T>(type);
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.LootBox:
                    return roulettes as T;
                case ReferenceType.Seasons:
                    return seasons as T;
                case ReferenceType.Towers:
                    return towers as T;
                case ReferenceType.RewardsCounter:
                    return counterRewards as T;
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["units"] = units.Serialize();
            dictionary["roulettes"] = roulettes.Serialize();
            dictionary["seasons"] = seasons.Serialize();
            dictionary["towers"] = towers.Serialize();
            dictionary["counterRewards"] = counterRewards.Serialize();
            return dictionary;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            units.Load("units", data);
            roulettes.Load("roulettes", data);
            seasons.Load("seasons", data);
            towers.Load("towers", data);
            counterRewards.Load("counterRewards", data);
            Event(Message.ProfileLoaded);
        }
    }
}
