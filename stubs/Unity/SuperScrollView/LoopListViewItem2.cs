// Stand-in for SuperScrollView's LoopListViewItem2: an item of a LoopListView2, with its index and the game's data.
using UnityEngine;

namespace SuperScrollView
{
    public class LoopListViewItem2 : MonoBehaviour
    {
        public int ItemIndex { get; set; } = -1;
        public int ItemId { get; set; } = -1;
        public string ItemPrefabName { get; set; }
        public LoopListView2 ParentListView { get; set; }
        public bool IsInitHandlerCalled { get; set; }
        public object UserObjectData { get; set; }
        public int UserIntData1 { get; set; }
        public int UserIntData2 { get; set; }
        public string UserStringData1 { get; set; }
        public string UserStringData2 { get; set; }

        public RectTransform CachedRectTransform => transform as RectTransform;
    }
}
