/*
 * Extends the base profile with six hero-specific data collections: units, loot boxes, seasons,
 * towers, reward counters and purchases. Each one is appended in GetCollections, returned by
 * GetDatas for its ReferenceType, written by Serialize and read back by Deserealize under the same
 * key. The profile also subscribes to UI messages on Start and reacts to AddMoney and season
 * selection. Deserealize raises ProfileLoaded only after every collection has loaded.
 */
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

        private DataPurchases purchases = new DataPurchases();

        protected override void Start()
        {
            // Registers with the UI so its messages are routed to Reaction; this happens before
            // base.Start runs.
            StaticType.UI.AddSubscriber(this);
            base.Start();
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            // The base handles every message first; the cases below only add hero-specific
            // behavior on top.
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.AddMoney:
                    // Each AddMoney message increments the gold resource by one step, looked up
                    // through GetDatas so the base resources collection is used.
                    GetDatas<DataResources>(ReferenceType.Resources).GetItem<DataResource>("resources.gold").Increment();
                    break;
                case Message.SelectItem:
                    // Only a selection tagged as Seasons changes the current season; the id is
                    // narrowed from long to int before TrySetCurrent.
                    if (parameters.Get<ReferenceType>(0) == ReferenceType.Seasons)
                    {
                        seasons.TrySetCurrent((int)parameters.Get<long>(0));
                    }
                    break;
            }
        }

        protected override List<DataCollection> GetCollections()
        {
            // Starts from the base list so shared collections stay included; the hero collections
            // are appended after them.
            List<DataCollection> list = base.GetCollections();
            list.Add(units);
            list.Add(roulettes);
            list.Add(seasons);
            list.Add(towers);
            list.Add(counterRewards);
            list.Add(purchases);
            return list;
        }

        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                // Any type not listed here falls through to the base profile; a listed type whose
                // collection is not a T yields null from the as cast.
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
                case ReferenceType.Purchases:
                    return purchases as T;
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            // Each key written here must match the key passed to Load in Deserealize, e.g. units
            // is both written and read as units.
            dictionary["units"] = units.Serialize();
            dictionary["roulettes"] = roulettes.Serialize();
            dictionary["seasons"] = seasons.Serialize();
            dictionary["towers"] = towers.Serialize();
            dictionary["counterRewards"] = counterRewards.Serialize();
            dictionary["purchases"] = purchases.Serialize();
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
            purchases.Load("purchases", data);
            // Raised last so listeners see every collection, base and hero, already loaded.
            Event(Message.ProfileLoaded);
        }
    }
}
