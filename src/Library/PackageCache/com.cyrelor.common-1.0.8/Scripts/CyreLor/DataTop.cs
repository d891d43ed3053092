/*
 * Holds a player's standing in one ranking: whether they entered, the end time and remaining
 * seconds, and the place taken from the members list. It also keeps the last saved place for
 * computing a movement delta, plus reward bookkeeping. Score is read from the reference's score
 * data. Changes to either the members collection or that score data lead to Send.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataTop : Data
    {
        public bool Entered { get; set; }
        public long RewardedVersion { get; set; }
        public long LastPlace { get; set; }
        public double End { get; set; }
        public double Left
        {
            get
            {
                return this.End - ExtensionsBase.CurrentTime();
            }
        }
        public bool Show { get; set; }
        public long RewardPlace { get; set; }

        public long Delta
        {
            get
            {
                // A LastPlace of 0 means none has been saved, so Delta is 0. Otherwise, for
                // example, place 5 after a last place of 8 gives -3.
                if (this.LastPlace == 0)
                {
                    return 0;
                }
                return this.Place - this.LastPlace;
            }
        }

        public void SaveLastPlace()
        {
            // Place may be -1 here, and since that is not 0 it then counts as a saved place for
            // Delta.
            this.LastPlace = this.Place;
            this.Send();
        }

        public long Place
        {
            get
            {
                // A place of -1 is returned when there is no members list or no entry flagged as
                // the local player.
                if (this.Members == null)
                {
                    return -1;
                }
                if (this.Members.Me == null)
                {
                    return -1;
                }
                return this.Members.Me.Place;
            }
        }

        /// <summary>
        /// This list is not serialized. Both constructors create a fresh, empty list and forward
        /// its collection changes to Send.
        /// </summary>
        public DataMembers Members { get; set; }

        #region REFERENCE
        public ReferenceTop Reference
        {
            get
            {
                return (ReferenceTop)base.Reference;
            }
        }

        public override double Score
        {
            get
            {
                return this.Reference.DataScore.Score;
            }
        }
        #endregion
        #region OBTAIN
        public void Enter()
        {
            this.Entered = true;
            this.Send();
        }
        #endregion
        #region CONSTRUCT
        public DataTop(string id, IReference reference) : base(id, reference)
        {
            this.Members = new DataMembers();
            this.Members.OnChangedCollection += this.Send;
            this.Reference.DataScore.OnChangedItem += this.OnChangeData;
            this.Entered = this.Reference.Entered;
            // New entries start with RewardedVersion -1, while saved entries read the stored
            // value.
            this.RewardedVersion = -1;
        }

        private void OnChangeData()
        {
            this.Send();
        }

        public DataTop(Dictionary<string, object> data) : base(data)
        {
            this.Members = new DataMembers();
            this.Members.OnChangedCollection += this.Send;

            this.Entered = data.Extract<bool>("entered");
            this.LastPlace = data.Extract<long>("lastPlace");
            this.RewardedVersion = data.Extract<long>("rewardedVersion");
            this.RewardPlace = data.Extract<long>("rewardPlace");

            // A saved entry may have no resolved reference, in which case the score subscription
            // is skipped. The reference constructor subscribes without this check.
            if (this.Reference != null)
            {
                this.Reference.DataScore.OnChangedItem += this.OnChangeData;
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["entered"] = this.Entered;
            serialize["lastPlace"] = this.LastPlace;
            serialize["rewardedVersion"] = this.RewardedVersion;
            serialize["rewardPlace"] = this.RewardPlace;
            return serialize;
        }
        #endregion
    }
}
