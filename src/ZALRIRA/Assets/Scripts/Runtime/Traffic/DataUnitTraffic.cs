/*
 * Holds the player's state for one garage car: whether it is bought and whether it is the selected
 * one, stored under "bought" and "isCurrent" after the base fields. A record built from config
 * starts bought and selected only when the config marks the car as default. Buy charges the price
 * through the payer and, when payment succeeds, marks the car bought and sends a change
 * notification.
 */
namespace CyreLor.TRAFFIC
{
    using System.Collections.Generic;

    /// <summary>
    /// Машина игрока: куплена ли, выбрана ли.
    /// </summary>
    public class DataUnitTraffic : Data
    {
        public bool Bought { get; private set; }

        public bool IsCurrent { get; set; }

        public new ReferenceUnitTraffic Reference
        {
            get { return (ReferenceUnitTraffic)base.Reference; }
        }

        /// <summary>
        /// Покупка машины по цене price.
        /// </summary>
        public bool Buy(IPrice price, IPayer payer)
        {
            // A failed payment leaves Bought unchanged and sends nothing.
            if (!price.Pay(payer))
            {
                return false;
            }
            Bought = true;
            Send();
            return true;
        }

        public DataUnitTraffic(string id, IReference reference) : base(id, reference)
        {
            Bought = ((ReferenceUnitTraffic)reference).IsDefault;
            IsCurrent = Bought;
        }

        public DataUnitTraffic(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            Bought = data.Extract<bool>("bought");
            IsCurrent = data.Extract<bool>("isCurrent");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dictionary = base.Serialize();
            dictionary["bought"] = Bought;
            dictionary["isCurrent"] = IsCurrent;
            return dictionary;
        }
    }
}
