/*
 * Turns the total of one experience resource into a rank and the experience left inside it. Find
 * starts at the lowest configured rank and subtracts each rank's Cost until the remainder is less
 * than the next cost. Next returns the following rank in the sorted list, or, past the end, builds
 * one from rank + rank and appends it. Init runs on ProfileLoaded or on the first read of Current
 * while it is null. Init looks up the resource, hooks its change event once, and sets current with
 * its Expa. On each change, every rank passed on the way up pays its rewards and raises RankUp,
 * and then current's OnUpdate runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Сервис рангов. Ранг следует из накопленного опыта (ресурс experienceId): каждый ранг стоит Cost опыта,
    /// за последним из конфига следуют ранги, дороже в Coeff раз. При повышении платит награды ранга и шлёт Message.RankUp.
    /// </summary>
    public class RankSystem : StaticBehaviour, IRankSystem
    {
        /// <summary>
        /// Id of the resource whose Value is the total experience; Init and OnExperienceChanged
        /// pass this value to Find.
        /// </summary>
        [SerializeField] private string experienceId = "resources.experience";

        /// <summary>
        /// Loaded lazily by Ranks and kept sorted by Level. Next appends ranks past the configured
        /// ones, so the list grows with play.
        /// </summary>
        private List<ReferenceRank> ranks;
        private double coeff;
        private DataResource experience;
        /// <summary>
        /// Null until Init runs; reading Current while it is null triggers Init.
        /// </summary>
        private ReferenceRank current;

        public override StaticType StaticType => StaticType.RankSystem;

        public IRank Current
        {
            get
            {
                if (current == null)
                {
                    Init();
                }
                return current;
            }
        }

        private List<ReferenceRank> Ranks
        {
            get
            {
                if (ranks == null)
                {
                    // Runs once per instance; coeff is kept so that ranks built later by Next get
                    // the same multiplier as the configured ones.
                    var references = ReferenceType.Ranks.GetRefs<ReferenceRanks>();
                    coeff = references.Coeff;
                    ranks = new List<ReferenceRank>();
                    foreach (var item in references.Items)
                    {
                        var rank = (ReferenceRank)item;
                        rank.SetCoeff(coeff);
                        ranks.Add(rank);
                    }
                    // Next relies on ascending Level order, because it takes the element right
                    // after the given rank by index.
                    ranks.Sort((r1, r2) => r1.Level.CompareTo(r2.Level));
                }
                return ranks;
            }
        }

        public IRank GetRank(double experience)
        {
            return Find(experience, out _);
        }

        private void Start()
        {
            // Subscribing to the profile service is what delivers ProfileLoaded to Reaction.
            StaticType.ProfileCommon.AddSubscriber(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.ProfileCommon.RemoveSubscriber(this);
            if (experience != null)
            {
                // Unhooks the handler only when Init has looked up the resource and hooked it.
                experience.OnChangedItem -= OnExperienceChanged;
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ProfileLoaded)
            {
                Init();
            }
        }

        private void Init()
        {
            // Init can run again on every ProfileLoaded, so the handler is hooked only the first
            // time.
            if (experience == null)
            {
                experience = ReferenceType.Resources.GetData<DataResource>(experienceId);
                experience.OnChangedItem += OnExperienceChanged;
            }
            current = Find(experience.Value, out double rest);
            SetExpa(rest);
        }

        private void OnExperienceChanged()
        {
            // The old level is read before current is replaced. If current is still null, Current
            // runs Init first.
            long from = Current.Level;
            current = Find(experience.Value, out double rest);
            SetExpa(rest);

            // Loops over a copy, so Ranks can grow through Find or Next inside rewards or handlers
            // without breaking the loop. Example: level 3 to 5 rewards ranks 4 and 5 once each; a
            // drop in experience rewards nothing.
            foreach (var rank in Ranks.ToArray())
            {
                if (rank.Level > from && rank.Level <= current.Level)
                {
                    rank.Reward(Payer);
                    Event(Message.RankUp, rank);
                }
            }

            if (current.OnUpdate != null)
            {
                current.OnUpdate();
            }
        }

        private void SetExpa(double rest)
        {
            // The clamp spans 0 to the rank's Cost, with current set to the leftover. Example:
            // Cost 100 and rest 30 give Percent 0.3.
            current.Expa = new Clamper(0f, (float)rest, (float)current.Cost);
        }

        /// <summary>
        /// Ранг для опыта и остаток опыта внутри него.
        /// </summary>
        private ReferenceRank Find(double experience, out double rest)
        {
            // There must be at least one configured rank, or indexing at 0 throws.
            var rank = Ranks[0];
            // The Cost > 0 check ends the walk at a rank with zero or negative cost, which would
            // otherwise never shrink experience. Example: costs 100 and 200 with 350 experience
            // leave 250, then 50, so the third rank is returned with rest 50.
            while (rank.Cost > 0 && experience >= rank.Cost)
            {
                experience -= rank.Cost;
                rank = Next(rank);
            }
            rest = experience;
            return rank;
        }

        private ReferenceRank Next(ReferenceRank rank)
        {
            int index = Ranks.IndexOf(rank);
            if (index + 1 < Ranks.Count)
            {
                return Ranks[index + 1];
            }
            // Past the last rank, a new one is built with rank + rank and given coeff. It is added
            // to Ranks so that later lookups find it by index.
            var next = rank + rank;
            next.SetCoeff(coeff);
            Ranks.Add(next);
            return next;
        }
    }
}
