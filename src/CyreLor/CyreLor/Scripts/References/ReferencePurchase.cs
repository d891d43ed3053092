/*
 * Holds a real-money purchase config and acts on a payer once the purchase settles: Final pays out
 * the regular rewards and then the permanent bonuses, and Return walks both lists to take each
 * item back. Everything else is display and timing data carried to and from a dictionary; enums
 * travel as long, nested parts serialize themselves, and the two reward lists are rebuilt in two
 * steps on load.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Конфиг покупки за деньги: что она даёт (награды, постоянные бонусы, настройки бонуса),
    /// где показывается, её подписи, периодические награды и таймер распродажи.
    /// </summary>
    [System.Serializable]
    public class ReferencePurchase : Reference {
        /// <summary>
        /// Saved as a long and cast back on load; a number outside BonusPlace's named values still
        /// casts, giving an unnamed value.
        /// </summary>
        [SerializeField] private BonusPlace                place               = default;
        [SerializeField] private double                    baseCost            = default;
        /// <summary>
        /// costLabel, bonus and hot start as empty strings, but Deserealize sets them to null when
        /// their key is absent, because Extract returns default.
        /// </summary>
        [SerializeField] private string                    costLabel           = "";
        [SerializeField] private string                    bonus               = "";
        [SerializeField] private string                    hot                 = "";
        [SerializeField] private Settings                  settings            = default;
        [SerializeField] private ReferenceRewardsUniversal rewards             = default;
        [SerializeField] private ReferenceRewardsUniversal permanentBonuses    = default;
        [SerializeField] private RequirementTimeResource   periodicRequirement = default;
        [SerializeField] private RequirementTimeResource   saleRequirement     = default;

        public BonusPlace Place => place;
        /// <summary> Цена в долларах (в редакторе и в магазине фермы). </summary>
        public double BaseCost => baseCost;
        /// <summary> Формат подписи цены (ключ перевода, {0} - цена). </summary>
        public string CostLabel => costLabel;
        public string Bonus => bonus;
        public string Hot => hot;
        public Settings Settings => settings;
        /// <summary> Награды: при покупке и затем раз в период (PeriodicRequirement). </summary>
        public ReferenceRewardsUniversal Rewards => rewards;
        /// <summary> Постоянные бонусы покупки: выдаются при покупке, забираются при возврате. </summary>
        public ReferenceRewardsUniversal PermanentBonuses => permanentBonuses;
        public RequirementTimeResource PeriodicRequirement => periodicRequirement;
        public RequirementTimeResource SaleRequirement => saleRequirement;
        /// <summary>
        /// Hides the base Data with a cast: a null base Data gives null, and one that is not a
        /// DataPurchase throws InvalidCastException.
        /// </summary>
        public new DataPurchase Data => (DataPurchase)base.Data;

        /// <summary> Покупка прошла: выдать награды и постоянные бонусы. </summary>
        public void Final(IPayer payer) {
            // Rewards are paid before permanent bonuses, with each list paid through its own Pay.
            rewards.Pay(payer);
            permanentBonuses.Pay(payer);
        }

        /// <summary> Покупка возвращена: забрать выданное. </summary>
        public void Return(IPayer payer) {
            // The foreach casts each item to ReferencePrice, so every entry in both lists must be
            // one; otherwise the loop throws partway, after the earlier returns have already run.
            foreach (ReferencePrice reward in rewards.Items) {
                reward.Return(payer);
            }
            foreach (ReferencePrice reward in permanentBonuses.Items) {
                reward.Return(payer);
            }
        }

        public ReferencePurchase(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferencePurchase() { }

        /// <summary>
        /// All five nested parts are serialized directly, so none of them may be null here.
        /// </summary>
        public override Dictionary<string, object> Serialize() {
            var dict = base.Serialize();
            // The enum is stored as its number; for example, a BonusPlace with value 2 is written
            // as 2L.
            dict["place"] = (long)place;
            dict["baseCost"] = baseCost;
            dict["costLabel"] = costLabel;
            dict["bonus"] = bonus;
            dict["hot"] = hot;
            dict["settings"] = settings.Serialize();
            dict["rewards"] = rewards.Serialize();
            dict["permanentBonuses"] = permanentBonuses.Serialize();
            dict["periodicRequirement"] = periodicRequirement.Serialize();
            dict["saleRequirement"] = saleRequirement.Serialize();
            return dict;
        }

        public override void Deserealize(Dictionary<string, object> dictionary) {
            base.Deserealize(dictionary);
            place = (BonusPlace)dictionary.Extract<long>("place");
            baseCost = dictionary.Extract<double>("baseCost");
            costLabel = dictionary.Extract<string>("costLabel");
            bonus = dictionary.Extract<string>("bonus");
            hot = dictionary.Extract<string>("hot");
            // Settings and both requirements take their dictionaries in their constructors; the
            // two reward lists are created empty and then filled by Deserealize.
            settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            rewards = new ReferenceRewardsUniversal();
            rewards.Deserealize(dictionary.Extract<Dictionary<string, object>>("rewards"));
            permanentBonuses = new ReferenceRewardsUniversal();
            permanentBonuses.Deserealize(dictionary.Extract<Dictionary<string, object>>("permanentBonuses"));
            periodicRequirement = new RequirementTimeResource(dictionary.Extract<Dictionary<string, object>>("periodicRequirement"));
            saleRequirement = new RequirementTimeResource(dictionary.Extract<Dictionary<string, object>>("saleRequirement"));
        }
    }
}
