/*
 * Info screen for the common and golden loot boxes. Each show sets one row per rarity with its
 * translated name and color, then the drop weight of each box's rewards in order, shown with a
 * percent sign.
 */
using CyreLor.FARM;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
    public class WindowLootBoxesInfo : WindowFarm
    {
        private enum Rare { Common, Uncommon, Rare, Legendary }

        [SerializeField]
        private List<TextMeshProUGUI> commonTexts = new List<TextMeshProUGUI>();
        [SerializeField]
        private List<TextMeshProUGUI> goldenTexts = new List<TextMeshProUGUI>();
        [SerializeField]
        private List<TextMeshProUGUI> commonValues = new List<TextMeshProUGUI>();
        [SerializeField]
        private List<TextMeshProUGUI> goldenValues = new List<TextMeshProUGUI>();
        [SerializeField]
        private ReferenceGetter lootBoxCommon;
        [SerializeField]
        private ReferenceGetter lootBoxGolden;

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            base.AfterShow(parameters);

            for (int i = 0; i < commonTexts.Count; i++)
            {
                // Keys run "plantRarity_0", "plantRarity_1" and so on. The golden list must have
                // at least as many labels as the common one.
                commonTexts[i].SetText(ExtensionMethods.Translate("plantRarity_" + (i + 0)));
                goldenTexts[i].SetText(ExtensionMethods.Translate("plantRarity_" + (i + 0)));
                commonTexts[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
                goldenTexts[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }

            List<ReferenceRewardWeight> list = new List<ReferenceRewardWeight>();
            // Reward i of the box fills row i, so the rewards must be listed in rarity order and
            // there must be at least as many as value labels.
            ReferenceLootBox lootBox = (ReferenceLootBox)lootBoxCommon.Reference;
            for (int i = 0; i < commonValues.Count; i++)
            {
                list.Add((ReferenceRewardWeight)lootBox.Rewards.Items[i]);
                // The stored weight is printed as is, e.g. weight 60 shows "60%", so weights are
                // expected to be percentages.
                commonValues[i].SetText(list[i].Weight + "%");
                commonValues[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }

            // The list is cleared so index i points at the golden box's rewards again.
            list.Clear();
            lootBox = (ReferenceLootBox)lootBoxGolden.Reference;
            for (int i = 0; i < goldenValues.Count; i++)
            {
                list.Add((ReferenceRewardWeight)lootBox.Rewards.Items[i]);
                goldenValues[i].SetText(list[i].Weight + "%");
                goldenValues[i].color = Farm.Plants.Reference.plantRaritiesColors[i];
            }
        }

    }
}
