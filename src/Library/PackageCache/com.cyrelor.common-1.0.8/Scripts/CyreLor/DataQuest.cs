/*
 * Tracks one quest's progress: its level, current and last amounts, and state, all saved to
 * dictionary keys and restored from them. Grades come from the reference. Collect pays the
 * reference reward, then either advances to the next grade or sets Amount to the final grade's
 * amount and marks the quest collected. Each real state change also sends a QuestStateChanged
 * reaction to the UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataQuest : Data
    {
        public long Level { get; set; }
        public double LastAmount { get; set; }
        public double Amount { get; set; }
        public QuestState State { get; set; }

        public ReferenceQuestGrade CurrentGrade
        {
            get
            {
                return this.Reference.CurrentGrade;
            }
        }

        public ReferenceQuestGrade NextGrade
        {
            get
            {
                return this.Reference.NextGrade;
            }
        }

        #region REFERENCE
        public ReferenceQuest Reference
        {
            get
            {
                return (ReferenceQuest) base.Reference;
            }
        }
        #endregion

        #region OBTAIN
        public void SetState(QuestState state)
        {
            // Setting the same state again does nothing, so neither the UI reaction nor Send
            // fires.
            if (state == this.State)
            {
                return;
            }
            this.State = state;
            ExtensionsBase.Reaction(StaticType.UI, Message.QuestStateChanged, this);
            this.Send();
        }

        public void IncrementAmount(double delta = 1)
        {
            this.Amount += delta;
            Send();
        }

        /// <summary>
        /// Unlike the other amount setters, this one does not call Send.
        /// </summary>
        public void SetLastAmount(double amount)
        {
            this.LastAmount = amount;
        }

        public void SetAmount(double amount)
        {
            this.Amount = amount;
            Send();
        }

        public virtual bool Collect(IPayer payer)
        {
            this.Reference.GetReward(payer);
            // When another grade exists, Level rises by one before the state resets to Started and
            // the reference rechecks. For example, level 2 becomes 3.
            if (this.NextGrade != null)
            {
                this.Level++;
                this.SetState(QuestState.Started);
                this.Reference.Check();
            }
            else
            {
                // On the last grade, Amount is set to that grade's amount so the stored progress
                // matches it exactly.
                this.Amount = this.Reference.CurrentGrade.Amount;
                this.SetState(QuestState.Collected);
            }
            return true;
        }

        public virtual void Init(IPayer payer)
        {
            if (this.Reference != null)
            {
                this.Reference.Init(payer);
            }
        }
        #endregion

        #region CONSTRUCT
        public DataQuest(string id, IReference reference) : base(id, reference)
        {
        }

        public DataQuest(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.Amount = data.Extract<double>("amount");
            this.LastAmount = data.Extract<double>("lastAmount");
            this.Level = data.Extract<long>("level");
            // The state is stored as a long and cast back through int to the enum, matching the
            // long written by Serialize.
            this.State = (QuestState) (int) data.Extract<long>("state");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["amount"] = this.Amount;
            serialize["lastAmount"] = this.LastAmount;
            serialize["level"] = this.Level;
            serialize["state"] = (long) this.State;
            return serialize;
        }
        #endregion
    }
}
