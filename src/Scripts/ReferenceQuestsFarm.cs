/*
 * Keeps farm quests in a collection that holds only resource quests. CreateItem builds a quest
 * from a dictionary by its quest type, Save sorts a list back into the typed field, and Items
 * hands out a new list each time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [System.Serializable]
    public class ReferenceQuestsFarm : ReferenceCollection
    {
        [SerializeField] private List<ReferenceQuestResourceRandomized> itemsResource;

        public override List<IReference> Items
        {
            get
            {
                var list = new List<IReference>();
                // A null field gives an empty list, and changes to the returned list don't reach
                // the stored field.
                if (itemsResource != null) list.AddRange(itemsResource.ToArray());
                return list;
            }
        }

        public override void Save(List<IReference> list)
        {
            itemsResource = new List<ReferenceQuestResourceRandomized>();
            // foreach casts each element to ReferenceQuest, and only "quest.resource" items are
            // kept.
            foreach (ReferenceQuest reference in list)
            {
                var type = reference.QuestType;
                switch (type)
                {
                    case "quest.resource": itemsResource.Add((ReferenceQuestResourceRandomized)reference); break;
                }
            }
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            Debug.Log("Create quest: " + dictionary["id"]);

            var questType = dictionary.Extract<string>("questType");
            switch (questType)
            {
                case "quest.resource": return new ReferenceQuestResourceRandomized(dictionary);
            }

            // Any other quest type, or a missing one, gives null.
            return null;
        }
    }
}
