/*
 * Drives one leaderboard tab. The tab's data is found by refId, and the Enter tab shows until the
 * player has entered, after which the Top tab shows. Init and the join button both call Update,
 * which switches the tabs and rebuilds one row per member. When no rows exist yet, Update
 * subscribes OnChangeTops so that the rows are built on the next data change. OnEnable scrolls the
 * list so the player's own row is in view, and the optional toggle calls it as well.
 */
namespace CyreLor.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using CyreLor;
    using CyreLor.ATTRIBUTES;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    [Serializable]
    public class TransformMapper
    {
        [SerializeField, ReferenceSelector(ReferenceType.Tops)]
        private string refId = "tops.earnings";

        [SerializeField] private Transform parent;
        [SerializeField] private GameObject enterTab;
        [SerializeField] private GameObject topTab;
        [SerializeField] private Button button;
        [SerializeField] private GameObject loading;
        [SerializeField] private ScrollRect scroll;
        [SerializeField] private Toggle toggle;

        public DataTop DataTop { get; set; }

        public string RefId { get { return refId; } }

        public Transform Parent { get { return parent; } }
        public GameObject EnterTab { get { return enterTab; } }
        public GameObject TopTab { get { return topTab ;} }
        public Button Button { get { return button; } }

        private ReferenceRewardsPlace rewards;

        private ItemTop myItem;

        private List<ItemTop> items;

        public void Init()
        {
            DataTop = ExtensionsBase.GetData<DataTop>(ReferenceType.Tops, RefId);

            rewards = DataTop.Reference.Rewards;

            button.onClick.AddListener(OnClick);
            if (toggle != null)
            {
                // The toggle's new value is passed straight to OnEnable, so turning it on scrolls
                // back to the player's row.
                toggle.onValueChanged.AddListener(OnEnable);
            }
            
            Update();
        }

        private void OnClick()
        {
            DataTop.Enter();
            Update();
        }

        private void Update()
        {
            EnterTab.SetActive(!DataTop.Entered);
            TopTab.SetActive(DataTop.Entered);

            OnChangeTops();
            if (DataTop.Entered)
            {
                if (items == null || items.Count == 0)
                {
                    // Subscribes only while no rows exist. OnChangeTops removes itself after each
                    // run, so this works as a one-time wait for member data.
                    DataTop.OnChangedItem += OnChangeTops;
                }

                // The last place is saved on every update once the player has entered.
                DataTop.SaveLastPlace();
            }
        }

        private void OnChangeTops()
        {
            if (DataTop.Entered)
            {
                // Existing rows are always cleared here, so the count check below rebuilds the
                // rows whenever there is at least one member.
                if (items == null)
                {
                    items = new List<ItemTop>();
                }
                else
                {
                    foreach (ItemTop item in items)
                    {
                        item.DestroySelf();
                    }
                    items.Clear();
                }

                if (items.Count != DataTop.Members.Items.Count)
                {
                    foreach (ItemTop item in items)
                    {
                        item.DestroySelf();
                    }
                    items.Clear();

                    foreach (DataMember member in DataTop.Members.Items)
                    {
                        ItemTop item = ExtensionMethods.Create<ItemTop>(UIItemType.ItemTop, Parent, member, rewards);

                        if (member.IsMe)
                        {
                            // Remembers the player's own row so that OnEnable can scroll to it.
                            myItem = item;
                        }

                        items.Add(item);
                    }

                    OnEnable(true);
                }
                else
                {
                    foreach (ItemTop item in items)
                    {
                        item.UpdateInfo();
                    }
                }
            }

            DataTop.OnChangedItem -= OnChangeTops;

            if (loading != null)
            {
                // The loading indicator stays visible while there are no rows.
                loading.SetActive(items == null || items.Count == 0);
            }
        }

        public void OnEnable(bool enable)
        {
            if (enable)
            {
                if (items != null && items.Count > 0 && myItem != null && scroll != null)
                {
                    // The index is moved five rows down. A row near the top, or a row that is not
                    // found (−1 + 5 = 4), scrolls to the top. With 100 rows and the player at 40,
                    // the index is 45 and the position is 1 − 0.45 = 0.55.
                    int index = Mathf.Max(0, items.IndexOf(myItem) + 5);

                    float normalized;

                    if (index <= 5)
                    {
                        normalized = 1;
                    }
                    else if (index >= items.Count - 5)
                    {
                        normalized = 0;
                    }
                    else
                    {
                        normalized = 1 - ((float)index / items.Count);
                    }
                    
                    // The shared coroutine runner is used because this plain serializable class
                    // cannot start coroutines itself, and the position is applied a frame later.
                    ExtensionsBase.Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, SetNormalized(normalized));
                }
            }
        }

        private IEnumerator SetNormalized(float normalized)
		{
            yield return null;
            scroll.verticalNormalizedPosition = normalized;
		}
    }
}
