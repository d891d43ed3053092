/*
 * A base window that lists a collection of datas or references as UI items. AfterShow only checks
 * that the items parent, reference type, collection type and item type are set; it logs an error
 * and stops at the first one that is unset. UpdateAll builds the items on its first call and
 * re-initializes the same items on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    public class WindowCollection : Window
    {
        [SerializeField] private RectTransform itemsParent;
        [SerializeField] private CollectionType collectionType = CollectionType.Datas;
        [SerializeField] private UIItemType itemType = UIItemType.None;

        [SerializeField] protected ReferenceType referenceType;

        protected List<IUIItem> items;

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            if (itemsParent == null)
            {
                Debug.LogError("Items Parent is NULL", this);
                return;
            }


            if (referenceType == ReferenceType.None)
            {
                Debug.LogError("referenceType == ReferenceType.None", this);
                return;
            }

            if (collectionType == CollectionType.None)
            {
                Debug.LogError("collectionType == CollectionType.None", this);
                return;
            }

            if (itemType == UIItemType.None)
            {
                Debug.LogError("itemType == UIItemType.None", this);
                return;
            }
        }

        protected void UpdateAll()
        {
            // The first call creates one item per entry of the collection chosen by
            // collectionType. A collectionType other than Datas or Refs matches no case, so items
            // stays null and the next call tries again.
            if(items == null)
            {
                switch (collectionType)
                {
                    case CollectionType.Datas:
                        {
                            Debug.LogError("DRAW DATAS");
                            items = DrawItems<IUIItem>(itemsParent, ExtensionsBase.GetDatas<DataCollection>(referenceType), itemType);
                            break;
                        }
                    case CollectionType.Refs:
                        {
                            Debug.LogError("DRAW REFS");
                            items = DrawItems<IUIItem>(itemsParent, ExtensionsBase.GetRefs<ReferenceCollection>(referenceType), itemType);
                            break;
                        }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    // Later calls reuse the existing items and call Initialize on them with no
                    // parameters, instead of creating new ones.
                    item.Initialize();
                }
            }
        }
    }
}
