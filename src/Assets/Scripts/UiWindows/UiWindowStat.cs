/*
 * Fills a statistics page whose rows follow the serialized keys list. Each key is translated into
 * its row's label, and for each key the switch knows, it picks the value source and the icon.
 * Values are read fresh in AfterShow every time the page opens, while Init only wires the close
 * button. The subtitle shows a localized title for the player's rank level, and label rows beyond
 * the key count are hidden.
 */
using System.Collections.Generic;
using CyreLor.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI {

    public class WindowStat : Window
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private TextMeshProUGUI subtitle;
        /// <summary>
        /// labels, values and icons are indexed in parallel with keys, so each must hold at least
        /// keys.Count entries.
        /// </summary>
        [SerializeField] private List<TextMeshProUGUI> labels = new List<TextMeshProUGUI> ();
        [SerializeField] private List<TextMeshProUGUI> values = new List<TextMeshProUGUI> ();
        [SerializeField] private List<Image> icons = new List<Image> ();

        /// <summary>
        /// Rows appear in the order of this list; a key the switch does not handle still gets its
        /// translated label but keeps whatever value and icon the row already had.
        /// </summary>
        [SerializeField] private List<string> keys = new List<string> ();
        protected override void Init () {
            base.Init ();
            if(!Application.isPlaying) return;
            btnClose.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base); });
        }

        protected override void AfterShow (params object[] parameters) {
            if(!Application.isPlaying) return;
            base.AfterShow(parameters);
            string val = "";
            // Uses a per-level title such as level_7 when one exists; when TryLocalize finds none,
            // the stuff_level template is formatted with the level number.
            if (!ExtensionsBase.Instance<ILocalization>(StaticType.Localization).TryLocalize("level_" + ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem).Current.Level, out val)) val = string.Format(ExtensionMethods.Translate("stuff_level"), ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem).Current.Level);
            subtitle.SetText(val);
            for (int i = 0; i < keys.Count; i++)
            {
                labels[i].SetText (ExtensionMethods.Translate (keys[i]));
                switch (keys[i])
                {
                    case "stat_level":
                        values[i].SetText (ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem).Current.Level.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_level");
                        break;
                    case "stat_exp":
                        values[i].SetText (ExtensionsBase.GetData<DataResource> (ReferenceType.Resources, "resources.experience").Value.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_level");
                        break;
                    case "stat_harvested":
                        values[i].SetText (ExtensionsBase.GetDatas<DataFarm> (ReferenceType.Farm).MarketCount.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_sickle");
                        break;
                    case "stat_totalGold":
                        // The two total rows go through ToFormatNumberFarm(4); the other counters
                        // use plain ToString.
                        values[i].SetText (ExtensionsBase.GetData<DataResource> (ReferenceType.Resources, "resources.gold.total").Value.ToFormatNumberFarm (4));
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_gold");
                        break;
                    case "stat_totalSeeds":
                        values[i].SetText (ExtensionsBase.GetData<DataResource> (ReferenceType.Resources, "resources.seeds.total").Value.ToFormatNumberFarm (4));
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_seeds");
                        break;
                    case "stat_quests":
                        values[i].SetText ("0");
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_check");
                        break;
                    case "stat_swipes":
                        values[i].SetText (ExtensionsBase.GetDatas<DataFarm> (ReferenceType.Farm).TotalSwipes.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/image_hand_point");
                        break;
                    case "stat_gifts_sent":
                        values[i].SetText ("0");
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Gift");
                        break;
                    case "stat_gifts_opened":
                        values[i].SetText ("0");
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/Gift");
                        break;
                    case "stat_hours":
                        // The resource value is cut down to an int before the unit is chosen.
                        int t = (int) ExtensionsBase.GetData<DataResource> (ReferenceType.Resources, "resources.time").Value;
                     
                        // Values below 36000 are divided by 60 and the label switches to
                        // stat_minutes; larger values are divided by 3600. For example, 5400 shows
                        // 90 under the minutes label, and 72000 shows 20 under the original label.
                        if(t < 36000){
                            t/= 60;
                             labels[i].SetText(ExtensionMethods.Translate("stat_minutes"));
                        }
                        else t/= 3600;
                        values[i].SetText (t.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_clock");
                        break;
                    case "stat_plants":
                        values[i].SetText (ExtensionsBase.GetDatas<DataFarm> (ReferenceType.Farm).OpenedPlants.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_card_unlocked");
                        break;
                    case "stat_lootBoxes":
                        values[i].SetText (ExtensionsBase.GetData<DataResource> (ReferenceType.Resources, "resources.boxes").Value.ToString ());
                        icons[i].overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Shop/image_box_1");
                        break;
                }
            }
            // Rows past the last key are hidden through their label objects; this relies on labels
            // being at least as long as keys.
            for (int i = keys.Count; i < labels.Count; i++) labels[i].gameObject.SetActive (false);
        }
    }
}
