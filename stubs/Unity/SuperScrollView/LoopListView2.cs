// Stand-in for SuperScrollView's LoopListView2: a list view that asks the game for the item of every index at once
// (no virtualization); items come from the item prefabs in its mItemPrefabDataList, reused when the list is redrawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SuperScrollView
{
    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
        public float mPadding;
        public int mInitCreateCount;
        public float mStartPosOffset;
    }

    public class LoopListView2 : MonoBehaviour
    {
        [SerializeField] private List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();

        private readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        private readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();
        private Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;

        public List<ItemPrefabConfData> ItemPrefabDataList => mItemPrefabDataList;

        public int ItemTotalCount { get; private set; }

        public int ShownItemCount => shown.Count;

        public bool ListViewInited { get; private set; }

        // Where the items go: the scroll view's Viewport/Content when there is one.
        public Transform ContainerTrans => transform.Find("Viewport/Content") ?? transform.Find("Content") ?? transform;

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            ListViewInited = true;
            SetListItemCount(itemTotalCount);
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            ItemTotalCount = Math.Max(0, itemCount);
            RefreshAllShownItem();
        }

        // Asks the game again for the item of every index; the items it no longer takes are hidden for reuse.
        public void RefreshAllShownItem()
        {
            if (onGetItemByIndex == null)
                return;
            foreach (var item in shown.Where(i => i != null))
            {
                item.gameObject.SetActive(false);
                pool.Add(item);
            }
            shown.Clear();
            for (var index = 0; index < ItemTotalCount; index++)
            {
                var item = onGetItemByIndex(this, index);
                if (item == null)
                    break;
                item.ItemIndex = index;
                item.ParentListView = this;
                item.transform.SetAsLastSibling();
                shown.Add(item);
            }
        }

        public void RefreshItemByItemIndex(int itemIndex)
        {
            var old = GetShownItemByItemIndex(itemIndex);
            if (old == null || onGetItemByIndex == null)
                return;
            var position = shown.IndexOf(old);
            old.gameObject.SetActive(false);
            pool.Add(old);
            var item = onGetItemByIndex(this, itemIndex);
            if (item == null)
            {
                shown.RemoveAt(position);
                return;
            }
            item.ItemIndex = itemIndex;
            item.ParentListView = this;
            item.transform.SetSiblingIndex(old.transform.GetSiblingIndex());
            shown[position] = item;
        }

        // Every item is shown already: there is nothing to scroll to.
        public void MovePanelToItemIndex(int itemIndex, float offset) { }

        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex) => shown.FirstOrDefault(i => i != null && i.ItemIndex == itemIndex);

        public LoopListViewItem2 GetShownItemByIndex(int index) => index >= 0 && index < shown.Count ? shown[index] : null;

        // An item of the named prefab: a hidden one for reuse, else a new copy under the container.
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            pool.RemoveAll(i => i == null);
            var item = pool.FirstOrDefault(i => i.ItemPrefabName == itemPrefabName);
            if (item != null)
            {
                pool.Remove(item);
                item.gameObject.SetActive(true);
                return item;
            }
            var conf = mItemPrefabDataList.FirstOrDefault(c => c != null && c.mItemPrefab != null && c.mItemPrefab.name == itemPrefabName);
            if (conf == null)
            {
                Debug.LogError("LoopListView2: no item prefab named " + itemPrefabName);
                return null;
            }
            var copy = Instantiate(conf.mItemPrefab, ContainerTrans);
            copy.name = itemPrefabName;
            copy.SetActive(true);
            item = copy.GetComponent<LoopListViewItem2>() ?? copy.AddComponent<LoopListViewItem2>();
            item.ItemPrefabName = itemPrefabName;
            item.ParentListView = this;
            return item;
        }
    }
}
