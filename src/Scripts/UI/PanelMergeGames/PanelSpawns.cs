/*
 * Shows one spawn marker per available spawn and a busy/total counter. Both are rebuilt whenever
 * the slot collection changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelSpawns : UIBase
    {
        [SerializeField]
        private TextMeshProUGUI info;

        [SerializeField]
        private Transform spawnsRoot;

        [SerializeField]
        private Color colorAvailable;

        [SerializeField]
        private Color colorNotAvailable;

        private DataSlots dataSlots;

        private List<ItemSpawnMergeGames> spawns;

        private int lastFramesCount;


        private void Start()
        {
            Initial();
        }

        private void Initial()
        {
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);

            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection += UpdateSpawns;

                spawns = new List<ItemSpawnMergeGames>();
                UpdateSpawns();
            }
        }

        private long lastBusy;
        private long lastMax;

        /// <summary>
        /// Counts the slots that hold a unit and are busy. It then adds markers until there are
        /// dataSlots.Spawns of them and marks the first activeSlots as active. Example: 3 busy
        /// slots and 5 spawns make markers 0–2 active and the text 3/5.
        /// </summary>
        private void UpdateSpawns()
        {
            int activeSlots = 0;
            foreach (DataSlot dataSlot in dataSlots.Items)
            {
                if(!dataSlot.UnitId.IsNullOrEmpty() && dataSlot.State == UnitState.Busy)
                {
                    activeSlots++;
                }
            }

            var count = spawns.Count;
            if (count != dataSlots.Spawns)
            {
                var d = (dataSlots.Spawns - count);
                // Markers are only ever added: when Spawns drops below the marker count, d is
                // negative and nothing is added or removed.
                for (int i = 0; i < d; i++)
                {
                    spawns.Add(Create<ItemSpawnMergeGames>(UIItemType.ItemSpawn, spawnsRoot, i < activeSlots));
                }
            }

            for(int i = 0; i < spawns.Count; i++)
            {
                spawns[i].Initialize(new object[] { i < activeSlots });
            }

            // The counter is rewritten only when either number changed. It turns colorNotAvailable
            // when every spawn is busy.
            if (lastBusy != activeSlots || lastMax != dataSlots.Spawns)
            {
                lastBusy = activeSlots;
                lastMax = dataSlots.Spawns;
                info.text = $"{activeSlots}/{dataSlots.Spawns}";

                info.color = activeSlots == dataSlots.Spawns ? colorNotAvailable : colorAvailable;
            }
        }
    }
}
