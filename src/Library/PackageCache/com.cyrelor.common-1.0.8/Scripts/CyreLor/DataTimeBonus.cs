/*
 * Models a timed boost whose end moment is stored as EndTS under "endTS". Buy pays either a plain
 * price at once or an ad price with OnPay as callback, and a successful payment calls Activate,
 * which extends EndTS. Left reports the seconds remaining. GetBonus returns the reference's
 * setting only while that value is not negative.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTimeBonus : Data
    {
        /// <summary>
        /// Holds the caller's callback from Buy until OnPay runs. A later Buy replaces it.
        /// </summary>
        private Action<bool> callback;

        private Clamper left;

        public double EndTS { get; set; }

        public Clamper Left
        {
            get
            {
                if (left == null)
                {
                    // The clamper is created once, bounded from 0 to the maximum duration, and
                    // reused. Only its current value is refreshed on each read.
                    left = new Clamper(0f, this.Reference.Settings[SettingName.Duration].Max);
                }
                // The current time is subtracted on each read. For example, EndTS 1000 at time 940
                // gives 60.
                left.current = (float)(EndTS - ExtensionMethods.CurrentTime());
                return left;
            }
        }

        public override float GetBonus(SettingName settingName)
        {
            if (Left.current < 0)
            {
                return 0;
            }

            return this.Reference.Settings[settingName].current;
        }

        public bool Buy(IPayer payer, bool ads, Action<bool> callback = null)
        {
            this.callback = callback;
            if (ads)
            {
                // For ads, Activate runs from OnPay rather than here. True only reflects what Pay
                // returned.
                if (this.Reference.AdsPrice.Pay(payer, this.OnPay))
                {
                    return true;
                }
            }
            else
            {
                if (this.Reference.Price.Pay(payer))
                {
                    this.Activate();
                    return true;
                }
            }
            return false;
        }

        private void OnPay(bool result)
        {
            if (result)
            {
                this.Activate();
            }
            if (this.callback != null)
            {
                this.callback(result);
            }
        }

        public bool Activate()
        {
            Debug.LogFormat("{0} activate!", this.ReferenceId);
            // Time stacks from whichever is later, the current end or now, but is capped at now
            // plus the maximum duration. For example, now 100, EndTS 150, duration 60 and max 100
            // give min(210, 200) = 200.
            double endTS = Math.Min(Math.Max(this.EndTS, ExtensionMethods.CurrentTime()) + this.Reference.Settings[SettingName.Duration].current, ExtensionMethods.CurrentTime() + this.Reference.Settings[SettingName.Duration].Max);
            this.EndTS = endTS;

            this.Send();
            return true;
        }

        public override bool Reward(IPrice price, IPayer payer, long count = 1)
        {
            this.Activate();
            return base.Reward(price, payer);
        }

        #region REFERENCE
        public ReferenceTimeBonus Reference
        {
            get
            {
                return (ReferenceTimeBonus) base.Reference;
            }
        }
        #endregion
        #region CONSTRUCT
        public DataTimeBonus(string id, IReference reference) : base(id, reference)
        {
        }

        public DataTimeBonus(Dictionary<string, object> data) : base(data)
        {
            this.EndTS = data.Extract<double>("endTS");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["endTS"] = this.EndTS;
            return serialize;
        }
        #endregion
    }
}
