/*
 * Builds the track: one lane per spawn and one moving unit item per busy slot. Each change in the
 * slot collection runs UpdateWays, which refreshes lane opacity and adds missing lanes, then
 * UpdateSlots. UpdateSlots gives each newly busy slot a unit on a free lane and removes the unit
 * of a slot that is no longer busy, freeing its lane. The items dictionary ties each slot to its
 * unit, so repeated updates do not duplicate units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelTrack : UIBase, IDroppableObject
    {
        [SerializeField]
        private Transform waysRoot;
        private DataSlots dataSlots;

        private List<ItemWayMergeGames> ways;

        private int lastFramesCount;

        private void Start()
        {
            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection += UpdateWays;
                UpdateWays();
            }
        }

        private void OnDestroy()
        {
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection -= UpdateWays;
            }
        }

        private void UpdateWays()
        {
            int activeSlots = 0;
            foreach (DataSlot dataSlot in dataSlots.Items)
            {
                if (!dataSlot.UnitId.IsNullOrEmpty() && dataSlot.State == UnitState.Busy)
                {
                    activeSlots++;
                }
            }

            if (ways == null)
            {
                ways = new List<ItemWayMergeGames>();
            }

            if (ways.Count > 0)
            {
                for (int i = 0; i < ways.Count; i++)
                {
                    // Existing lanes are lit according to whether a unit sits on them.
                    ways[i].SetActive(ways[i].Unit != null);
                }
            }

            // New lanes start lit when their index is below the busy count, and they also receive
            // that index for striping.
            for (int i = ways.Count; i < dataSlots.Spawns; i++)
            {
                ways.Add(Create<ItemWayMergeGames>(UIItemType.ItemWay, waysRoot, i < activeSlots, i));
            }

            UpdateSlots();
        }

        /// <summary>
        /// Picks the middle free lane, so units fill from the centre outward: 1 free lane gives
        /// index 0, and 4 or 5 free lanes give index 2. Returns null when no lane is free.
        /// </summary>
        private ItemWayMergeGames GetFreeWay()
        {
            List<ItemWayMergeGames> f = new List<ItemWayMergeGames>();
            foreach (var way in ways)
            {
                if (way.Unit == null)
                {
                    f.Add(way);
                }
            }

            if (f.Count > 0)
            {
                return f[f.Count == 1 ? 0 : f.Count / 2];
            }

            return null;
        }

        private IEnumerator SetWay(DataSlot dataSlot)
        {
            yield return new WaitForSeconds(Random.Range(0.25f, 1f));
        }

        /// <summary>
        /// Maps each slot to the unit item it currently has on the track.
        /// </summary>
        private Dictionary<DataSlot, ItemUnitSpawnMergeGames> items = new Dictionary<DataSlot, ItemUnitSpawnMergeGames>();

        public void OnDrop()
        {
            Instance<IDragAndDropController>(StaticType.DragAndDropController).DropObject(this);
        }

        public void OnDropObject(IDraggableObject draggableObject)
        {
            if (draggableObject.Type == DraggableObjectType.Unit)
            {
                if (!dataSlots.HasFreeWay)
                {
                    return;
                }

                ((ItemUnitMergeGames)draggableObject).PutIntoWay();

              
            }
        }

        /// <summary>
        /// True only during the first UpdateSlots pass; units created then skip the placement
        /// effect.
        /// </summary>
        private bool firstUpdate = true;

        private void UpdateSlots()
        {

            foreach (DataSlot slot in dataSlots.Items)
            {
                ItemUnitSpawnMergeGames unit = null;
                if (slot.State == UnitState.Busy)
                {
                    // A busy slot gets a unit only once; later passes find it in items.
                    if (!items.TryGetValue(slot, out unit))
                    {
                        var way = GetFreeWay();

                        // The unit is parented to the lane's root and follows the lane's Way.
                        unit = Create<ItemUnitSpawnMergeGames>(UIItemType.ItemUnitSpawn, way.UnitsRoot, slot, way.Way, firstUpdate);
                        items[slot] = unit;

                        way.Unit = unit;
                        way.SetActive(true);


                    }
                }
                else
                {
                    // Frees the lane that holds the unit before destroying it, so the lane can be
                    // reused.
                    if (items.TryGetValue(slot, out unit))
                    {
                        foreach (var way in ways)
                        {
                            if (way.Unit == unit)
                            {
                                way.Unit = null;
                                way.SetActive(false);
                                break;
                            }
                        }

                        unit.DestroySelf();
                        items.Remove(slot);
                    }
                }
            }

            firstUpdate = false;
        }
    }
}
