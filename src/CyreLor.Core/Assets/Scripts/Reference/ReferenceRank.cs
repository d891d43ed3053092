/*
 * Rank level configs and their collection. A rank stores its level, its experience cost and its
 * rewards, split into universal resource rewards, one slot reward and one spawn reward.
 * Deserealize unpacks a single "rewards" price list into those parts by price type, and Serialize
 * packs them back. Rewards returns a cached, filtered list for paying out, while RewardsSerialize
 * rebuilds an unfiltered list on each read for saving. The + operator derives the next rank by
 * cloning the right operand and scaling its cost by its coefficient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг рангов.
    /// Содержит константные значение.
    /// Изменяемые значения помещяются в данные.
    /// </summary>
    [Serializable]
    public class ReferenceRanks : ReferenceCollection
    {
        [SerializeField] private List<ReferenceRank> items;
        [SerializeField] private double coeff = 1.1d;
        [SerializeField] private int startError = 0;

        public double Coeff => coeff;
        public int StartError => startError;

        public override List<IReference> Items => items.Convert<ReferenceRank>();

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceRank(dictionary);
        }

        /// <summary>
        /// Replaces the whole inspector list with the given items converted to ReferenceRank,
        /// dropping any earlier items.
        /// </summary>
        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceRank>();
        }
    }

    [Serializable]
    public class ReferenceRank : Reference, IRank
    {
        [SerializeField] private List<ReferenceRewardUniversal> rewardResources;
        [SerializeField] private ReferenceRewardSpawn referenceRewardSpawn;
        [SerializeField] private ReferenceRewardSlot referenceRewardSlot;
        [SerializeField] private long level = 1;
        /// <summary>
        /// exp is saved under the "cost" key and exposed through Cost.
        /// </summary>
        [SerializeField] private double exp = -1;

        /// <summary>
        /// Backing cache for Rewards. NonSerialized keeps it out of Unity serialization, and
        /// nothing in this class resets it once it is built.
        /// </summary>
        [NonSerialized] private ReferencePrices rewards;
        /// <summary>
        /// Per-rank multiplier set by SetCoeff and read by the + operator. It is not in the
        /// dictionary, so it starts at 1 in a rank built from one.
        /// </summary>
        private double coeff = 1d;
        public Action OnUpdate { get; set; }

        public ReferenceRank() { }
        public ReferenceRank(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["level"] = level;
            result["cost"] = exp;
            result["rewards"] = RewardsSerialize.Serialize();
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            level = dictionary.Extract<long>("level");
            exp = dictionary.Extract<double>("cost");
            
            // The "rewards" key holds a whole price list; each parsed item is routed below by its
            // PriceType string.
            var priceBonuses = new ReferencePrices();
            priceBonuses.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
            // The existing list instance is reused but emptied, so only rewards from this
            // dictionary remain afterwards.
            if (rewardResources == null)
            {
                rewardResources = new List<ReferenceRewardUniversal>();
            } else
            {
                rewardResources.Clear();
            }

            foreach (var item in priceBonuses.Items)
            {
                if (item == null) { continue; }
                switch (((ReferencePrice)item).PriceType)
                {
                    case "reward.universal":
                        var itemPrice = (ReferenceRewardUniversal)item;
                        var isChanged = false;
                        // The list was just cleared, so a match can only be a universal reward
                        // with the same Id read earlier from this same dictionary. A later
                        // duplicate with a positive amount replaces it and is marked "level_up".
                        for (int i = 0; i < rewardResources.Count; i++)
                        {
                            if (rewardResources[i].Id == itemPrice.Id && itemPrice.Amount > 0)
                            {
                                rewardResources[i] = itemPrice;
                                rewardResources[i].Category = "level_up";
                                isChanged = true;
                                break;
                            }
                        }
                        // A first-seen entry with a zero amount is skipped. A first-seen entry
                        // with any other amount is appended and keeps its parsed Category. A
                        // negative-amount duplicate does not match above, so it is appended as a
                        // second entry.
                        if (isChanged || itemPrice.Amount == 0) { break; }
                        rewardResources.Add(itemPrice);
                        break;
                    // Slot and spawn rewards hold one item each, so a later one in the list
                    // overwrites an earlier one.
                    case "reward.slot":
                        referenceRewardSlot = (ReferenceRewardSlot)item;
                        referenceRewardSlot.Category = "level_up";
                        break;
                    case "reward.spawn":
                        referenceRewardSpawn = (ReferenceRewardSpawn)item;
                        referenceRewardSpawn.Category = "level_up";
                        break;
                    // Price types other than these three are dropped.
                    default:
                        break;
                }
            }
        }

        public ReferencePrices Rewards
        {
            get
            {
                // Built once on first read. Resources without a ResourceId or with a zero amount
                // are left out, and so are slot or spawn rewards with a zero amount, so the list
                // holds only rewards that pay something.
                if (rewards == null)
                {
                    List<ReferencePrice> temp = new List<ReferencePrice>();
                    if (rewardResources != null) {
                        foreach (var item in rewardResources)
                        {
                            if (!item.ResourceId.IsNullOrEmpty() && item.Amount != 0)
                            {
                                temp.Add(item);
                            }
                        }
                    }
                    if (referenceRewardSlot != null && referenceRewardSlot.Amount != 0)
                    {
                        temp.Add(referenceRewardSlot);
                    }
                    if (referenceRewardSpawn != null && referenceRewardSpawn.Amount != 0)
                    {
                        temp.Add(referenceRewardSpawn);
                    }
                    rewards = new ReferencePrices();
                    rewards.SetList(temp);
                }
                return rewards;
            }
        }

        public ReferencePrices RewardsSerialize
        {
            get
            {
                // This local hides the cache field and starts null, so the list is rebuilt on
                // every read and the Rewards cache is not touched.
                ReferencePrices rewards = null;
                if (rewards == null)
                {
                    List<ReferencePrice> temp = new List<ReferencePrice>();
                    if (rewardResources != null)
                    {
                        var containsGold = false;
                        var containsGem = false;
                        foreach (var item in rewardResources)
                        {
                            // Unlike Rewards, zero amounts are kept here; only entries without a
                            // ResourceId are skipped.
                            if (!item.ResourceId.IsNullOrEmpty())
                            {
                                if (item.ResourceId == "resources.gold")
                                    containsGold = true;
                                if (item.ResourceId == "resources.gems")
                                    containsGem = true;
                                temp.Add(item);
                            }
                        }
                        // When rewardResources exists but lacks gold, a zero gold reward goes
                        // first, and missing gems are appended with a zero amount. For example,
                        // [gems 5] becomes [gold 0, gems 5]. If rewardResources is null, neither
                        // is added.
                        if (!containsGold)
                        {
                            var referenceReward = new Dictionary<string, object>
                            {
                                ["id"] = $"{Id}.rewardResources.gold",
                                ["type"] = (long)DataType.PriceResource,
                                ["resourceType"] = (long)ResourceType.Money,
                                ["resourceId"] = "resources.gold",
                                ["amount"] = 0d,
                                ["priceType"] = "reward.resource",
                                ["icon"] = "",
                                ["order"] = 0L,
                                ["category"] = "",
                                ["discountId"] = "",
                                ["rewardType"] = 0
                            };
                            temp.Insert(0, new ReferenceRewardUniversal(referenceReward));
                        }
                        if (!containsGem)
                        {
                            var referenceReward = new Dictionary<string, object>
                            {
                                ["id"] = $"{Id}.rewardResources.gems",
                                ["type"] = (long)DataType.PriceResource,
                                ["resourceType"] = (long)ResourceType.Money,
                                ["resourceId"] = "resources.gems",
                                ["amount"] = 0d,
                                ["priceType"] = "reward.resource",
                                ["icon"] = "",
                                ["order"] = 0L,
                                ["category"] = "",
                                ["discountId"] = "",
                                ["rewardType"] = 0
                            };
                            temp.Add(new ReferenceRewardUniversal(referenceReward));
                        }
                    }
                    // Slot and spawn rewards are included whenever present, even with a zero
                    // amount.
                    if (referenceRewardSlot != null)
                    {
                        temp.Add(referenceRewardSlot);
                    }
                    if (referenceRewardSpawn != null)
                    {
                        temp.Add(referenceRewardSpawn);
                    }
                    rewards = new ReferencePrices();
                    rewards.SetList(temp);
                }
                return rewards;
            }
        }
        public Sprite IconSprite { get; private set; }

        public double Cost
        {
            get
            {
                return exp;
            }

            set
            {
                exp = value;
            }
        }

        public Clamper Expa { get; set; }

        public long Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        /// <summary>
        /// Наградить.
        /// </summary>
        public void Reward(IPayer payer)
        {
            // Pays the cached, filtered Rewards list, so zero-amount entries are not paid through
            // this call.
            Rewards.Pay(payer);
        }

        public void SetLevel(long level)
        {
            Level = level;
            // Name mirrors the level as text: level 7 gives Name "7".
            Name = level.ToString();
        }

        public ReferenceRank Clone()
        {
            // The copy is built from Serialize's dictionary, so coeff, which that dictionary does
            // not hold, stays at its initial 1 in the clone.
            return new ReferenceRank(Serialize());
        }

        public void SetCoeff(double coeff)
        {
            this.coeff = coeff;
        }

        /// <summary>
        /// The result depends only on right. Its level goes up by one, and its cost is scaled by
        /// right's coeff and truncated by the int cast. For example, level 3, cost 100 and coeff
        /// 1.1 give level 4, cost 110, Name "4" and Id "ranks.004".
        /// </summary>
        public static ReferenceRank operator +(ReferenceRank left, ReferenceRank right)
        {
            ReferenceRank newReferenceRank = right.Clone();
            newReferenceRank.SetLevel(right.Level + 1);
            newReferenceRank.Cost = (int)(right.Cost * right.coeff);
            newReferenceRank.Name = newReferenceRank.Level.ToString();
            newReferenceRank.Id = $"ranks.00{newReferenceRank.Level}";
            return newReferenceRank;
        }
    }
}
