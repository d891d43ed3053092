/*
 * Describes a leaderboard config: which data record supplies the score (found by type and id),
 * whether the player starts entered, and rewards by place. The score record is looked up lazily
 * through ExtensionsBase and cached, while the config itself round-trips through a dictionary with
 * scoreType stored as long.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг рейтинга (турнира): данные, по которым считаются очки игрока, награды за места
    /// и участвует ли игрок с самого начала.
    /// </summary>
    [System.Serializable]
    public class ReferenceTop : Reference {
        [SerializeField] private ReferenceType         scoreType = default;
        [SerializeField] private string                scoreId   = "";
        [SerializeField] private bool                  entered   = default;
        [SerializeField] private ReferenceRewardsPlace rewards   = default;

        /// <summary>
        /// Cache for DataScore that is not saved; a null lookup result is not cached, so the lookup
        /// repeats on every read until it finds data.
        /// </summary>
        [System.NonSerialized] private Data dataScore;

        /// <summary> Данные, чьи очки (Score) идут в рейтинг. </summary>
        public Data DataScore => dataScore ?? (dataScore = scoreType.GetData<Data>(scoreId));
        public bool Entered => entered;
        public ReferenceRewardsPlace Rewards => rewards;

        public ReferenceTop(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceTop() { }

        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            dict["scoreType"] = (long)scoreType;
            dict["scoreId"] = scoreId;
            dict["entered"] = entered;
            dict["rewards"] = rewards.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            // Any long casts to ReferenceType, even one with no named value.
            scoreType = (ReferenceType)dictionary.Extract<long>("scoreType");
            scoreId = dictionary.Extract<string>("scoreId");
            entered = dictionary.Extract<bool>("entered");
            // Rewards is created empty and then filled, the same two-step load used for the other
            // reward lists.
            rewards = new ReferenceRewardsPlace();
            rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
        }
    }
}
