/*
 * Records how many times a random bonus was bought, counted per price id, and routes each purchase
 * by bonus type. Earning purchases go to the payer's "timeBonuses.earningboost" time bonus.
 * GoldBox purchases pay this bonus's own price and activate its reference. An ad-paid GoldBox
 * purchase finishes later in OnPay through a stored callback, while a direct purchase finishes
 * before Buy returns. DataRandomBonuses builds items either from saved dictionaries or from
 * references, and names new items by the collection count.
 */
using CyreLor;
using System;
using System.Collections.Generic;

namespace CyreLor
{
    public class DataRandomBonus : Data
    {
        public Dictionary<string, long> Boughts { get; set; }

        public bool Buy(IPayer payer, bool ads, Action<bool> callback = null)
        {
            switch (Reference.BonusType)
            {
                case RandomBonusType.Earning:
                    var time = payer.GetDatas<DataTimeBonuses>(ReferenceType.TimeBonuses).GetItem<DataTimeBonus>("timeBonuses.earningboost");
                    var result = time.Buy(payer, ads, callback);
                    // Purchases are counted under this bonus's price ids, even though the time
                    // bonus did the paying.
                    if (result)
                    {
                        if (ads)
                        {
                            AddBoughts(Reference.AdsPrice.Id);
                        }
                        else
                        {
                            AddBoughts(Reference.Price.Id);
                        }
                    }
                    return result;
                case RandomBonusType.GoldBox:
                    if (BuySelf(payer, ads, callback))
                    {
                        return true;
                    };
                    return false;
            }
            // Any other bonus type returns false without charging.
            return false;
        }

        /// <summary>
        /// Holds the callback of the latest BuySelf call so that OnPay can report to it. A second
        /// purchase made before OnPay runs replaces the stored callback.
        /// </summary>
        Action<bool> callback;
        bool BuySelf(IPayer payer, bool ads, Action<bool> callback = null)
        {
            this.callback = callback;
            if (ads)
            {
                if (Reference.AdsPrice.Pay(payer, OnPay))
                {
                    return true;
                }
            }
            else
            {
                // On a direct payment, the bonus activates and is counted at once, and the
                // callback is never invoked.
                if (Reference.Price.Pay(payer))
                {
                    Activate();
                    AddBoughts(Reference.Price.Id);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Receives the ad payment result. The bonus activates and is counted only on success, but
        /// the stored callback hears both outcomes.
        /// </summary>
        void OnPay(bool result)
        {
            if (result)
            {
                Activate();
                AddBoughts(Reference.AdsPrice.Id);
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Activates the bonus without adding to Boughts. The price, payer and count arguments are
        /// ignored.
        /// </summary>
        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            Activate();
            return true;
        }

        void AddBoughts(string priceId)
        {
            // Boughts can be set to null through its public setter, so it is recreated here when
            // needed. The first purchase under an id stores 1, and the next raises it to 2.
            if (Boughts == null) { Boughts = new Dictionary<string, long>(); }
            if (Boughts.ContainsKey(priceId))
            {
                Boughts[priceId]++;
            }
            else
            {
                Boughts.Add(priceId, 1);
            }
            Send();
        }

        void Activate()
        {
            Reference.Activate();
        }

        public new ReferenceRandomBonus Reference { get { return (ReferenceRandomBonus)base.Reference; } }

        public DataRandomBonus(string id, IReference reference) : base(id, reference)
        {
            Boughts = new Dictionary<string, long>();
        }
        public DataRandomBonus(Dictionary<string, object> data) : base(data)
        {
            var c = data.Extract<Dictionary<string, object>>("boughts");
            Boughts = new Dictionary<string, long>();
            if (c != null)
            {
                foreach (var item in c)
                {
                    // Each saved value is unboxed as long, so a count saved as another numeric
                    // type throws InvalidCastException.
                    Boughts[item.Key] = (long)item.Value;
                }
            }
        }
        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["boughts"] = Boughts;
            return dict;
        }
    }

    public class DataRandomBonuses : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.RandomBonuses; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataRandomBonus(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // New items take the current item count as their id. For example, with two items
            // already present, the new id is "2".
            return new DataRandomBonus(Items.Count.ToString(), reference);
        }
    }
}
