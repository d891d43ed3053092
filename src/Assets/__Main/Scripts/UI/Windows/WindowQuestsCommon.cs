/*
 * Quest list window. It fetches the quest data in Start and creates one item per quest on its
 * first show. On later shows, it re-initializes each existing item with its index in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    public class WindowQuestsCommon : Window
    {
        [SerializeField] private RectTransform root;

        List<IUIItem> items;

        DataQuests dataQuests;

        protected override void Start()
        {
            base.Start();
            dataQuests = ExtensionsBase.GetDatas<DataQuests>(ReferenceType.Quests);
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            if (items == null)
            {
                items = DrawItems<IUIItem>(root, dataQuests, UIItemType.ItemQuest);
            }
            else
            {
                foreach (var item in items)
                {
                    item.Initialize(items.IndexOf(item));
                }
            }
        }
    }
}
