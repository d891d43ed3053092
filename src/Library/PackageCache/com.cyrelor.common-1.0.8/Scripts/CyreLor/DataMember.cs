/*
 * Represents one member entry of a ranking: the player's id, nick, score and place, plus flags for
 * being the local player and being dead. Each value is written to its own dictionary key and read
 * back from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataMember : Data
    {
        public long Place { get; set; }
        public string PlayerId { get; set; }
        public string Nick { get; set; }
        /// <summary>
        /// This overrides the base Score with a plain settable property, so it holds whatever
        /// Deserealize or a caller stores in it.
        /// </summary>
        public override double Score { get; set; }
        public bool IsMe { get; set; }
        public bool IsDead { get; set; }

        #region CONSTRUCT
        public DataMember(string id, IReference reference) : base(id, reference)
        {
        }

        public DataMember(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.PlayerId = data.Extract<string>("id");
            this.Nick = data.Extract<string>("nick");
            this.Score = data.Extract<double>("score");
            this.IsMe = data.Extract<bool>("isMe");
            this.Place = data.Extract<long>("place");
            // The six keys read here match the six written by Serialize: id, nick, score, isMe,
            // place and isDead.
            this.IsDead = data.Extract<bool>("isDead");
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["id"] = this.PlayerId;
            serialize["nick"] = this.Nick;
            serialize["score"] = this.Score;
            serialize["isMe"] = this.IsMe;
            serialize["place"] = this.Place;
            serialize["isDead"] = this.IsDead;
            return serialize;
        }
        #endregion
    }
}
