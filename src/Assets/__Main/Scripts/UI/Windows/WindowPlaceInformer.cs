/*
 * Tournament window that lists the top table and animates the player's row climbing to its new
 * place. AfterShow finds the place rewards by dataRewardsId and reads a DataTop and a place delta.
 * It then sets the caption, calls Draw and saves the last place. PlaceAnimation pads the list with
 * generated rows and moves the player's row down by delta. It then scrolls upward while the
 * detached row shows each place it passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

namespace CyreLor.UI
{
    public class WindowPlaceInformer : Window
    {
        [SerializeField] private RectTransform parent;
        [SerializeField] private ScrollRect scroll;
        [SerializeField] private RectTransform itemParent;
        [SerializeField] private VerticalLayoutGroup layoutGroup;
        [SerializeField] private TextMeshProUGUI caption;
        [SerializeField] private float minSpeed = 0.05f;
        [SerializeField] private float lerpSpeed = 0.00025f;

        [SerializeField] private string dataRewardsId;

        [SerializeField] private Vector2 normalized;

        DataTop dataTop;
        List<ItemTop> items;

        long delta;

        ReferenceRewardsPlace reward;

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            reward = ExtensionsBase.GetRefs<ReferenceRewardsPlaceContainer>(ReferenceType.RewardsPlace).GetRef<ReferenceRewardPlaceContainer>(dataRewardsId).Rewards;

            dataTop = parameters.Get<DataTop>(0);
            delta = parameters.Get<long>(0);

            caption.text = dataTop.Reference.Id.Translate();
            Draw();

            dataTop.SaveLastPlace();
        }

        private IEnumerator PlaceAnimation(ItemTop itemTop)
        {
            // Waiting one frame lets the newly created rows get laid out before their positions
            // and sibling indexes are read.
            yield return null;

            var lastMember = items[items.Count - 1].DataMember;

            var nicks = ExtensionsBase.Instance<IAIDispacther>(StaticType.AIDispatcher).Nicks;

            // At most 30 rows are added. Each is cloned from the current last row with a random
            // nick, a score lower by 1 to 4 but not below 0, and the next place: from score 100 at
            // place 20, the first row gets 96 to 99 at place 21.
            for (int i = 0; i < Mathf.Min(30, delta); i++)
            {
                var member = new DataMember(lastMember.Serialize())
                {
                    Nick = nicks.RandomElement(),
                    Score = (long)System.Math.Max(0, (double)lastMember.Score - UnityEngine.Random.Range(1, 5)),
                    IsMe = false,
                    Place = lastMember.Place + 1
                };
                lastMember = member;

                items.Add(UIItemType.ItemTop.Create<ItemTop>(parent, member, reward));

            }

            int currentSibling = itemTop.transform.GetSiblingIndex();

            // The player's row moves to the position of the row delta places below it, capped at
            // the last row: index 5 with delta 12 among 40 rows gives 17.
            int inex = (int)Mathf.Min(items.IndexOf(itemTop) + delta, items.Count - 1);
            var neighbour = items[inex];

            var nextItem = items[items.IndexOf(itemTop) + 1];

            int newIndex = neighbour.transform.GetSiblingIndex();

            itemTop.transform.SetSiblingIndex(newIndex);

            yield return null;

            normalized = Vector2.zero;
            scroll.normalizedPosition = normalized;

            yield return null;

            // The row is detached from the scrolled list and placed at itemParent's origin, then
            // restored to its parent and sibling index at the end.
            itemTop.transform.SetParent(itemParent);
            itemTop.transform.localPosition = Vector3.zero;

            var offset = 29;

            itemTop.SetPosition((int)dataTop.Place + offset + 1);

            List<ItemTop> upItems = new List<ItemTop>();

            // upItems collects the rows drawn above the player's row, and its last entry is taken
            // as the first target to pass.
            foreach (var item in items)
            {
                if (item.transform.position.y > itemTop.transform.position.y)
                {
                    upItems.Add(item);
                }
            }

            ItemTop target = upItems[upItems.Count - 1];

            // The climb ends when the row rises past nextItem, the row just after it in the list,
            // or when the scroll reaches 0.95. The speed is the distance to nextItem times
            // lerpSpeed, floored at minSpeed: with the defaults, 2000 units gives 0.5 per second
            // and 100 units gives 0.05. Once upItems runs empty, the last target stays in use.
            while (itemTop.transform.position.y < nextItem.transform.position.y && scroll.normalizedPosition.y < 0.95f)
            {
                if (target.transform.position.y < itemTop.transform.position.y)
                {
                    upItems.Remove(target);
                    if (upItems.Count > 0)
                    {
                        target = upItems[upItems.Count - 1];
                    }
                }

                normalized.y += Time.deltaTime * Mathf.Max(Mathf.Abs(itemTop.transform.position.y - nextItem.transform.position.y) * lerpSpeed, minSpeed);

                scroll.normalizedPosition = normalized;

                itemTop.SetPosition((int)target.DataMember.Place + 1);

                yield return null;

            }

            itemTop.SetPosition((int)itemTop.DataMember.Place + 1);

            itemTop.transform.SetParent(parent);

            itemTop.transform.SetSiblingIndex(currentSibling);
        }


        private void Draw()
        {

            ItemTop me = null;


            if (items == null)
            {
                items = new List<ItemTop>();
            }
            else
            {
                foreach (var item in items)
                {
                    item.DestroySelf();
                }

                items.Clear();
            }

            // After the clear above, items is empty, so the rows are rebuilt whenever dataTop has
            // members.
            if (items.Count != dataTop.Members.Items.Count)
            {
                foreach (var item in items)
                {
                    item.DestroySelf();
                }
                items.Clear();

                foreach (DataMember member in dataTop.Members.Items)
                {
                    // Only the player's own row receives delta; every other row gets 0.
                    // PlaceAnimation starts from me, so it needs one member with IsMe set.
                    var itemTop = UIItemType.ItemTop.Create<ItemTop>(parent, member, member.IsMe ? delta : 0, reward);

                    if (member.IsMe)
                    {
                        me = itemTop;
                    }

                    items.Add(itemTop);
                }
            }
            else
            {
                foreach (var item in items)
                {
                    item.UpdateInfo();
                }
            }

            StartCoroutine(PlaceAnimation(me));
        }

    }
}
