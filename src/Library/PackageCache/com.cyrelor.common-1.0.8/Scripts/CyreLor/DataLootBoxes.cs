/*
 * Collection of DataLootBox items for the LootBox reference type. Items are built from saved
 * dictionaries, or from references using the current item count as their id.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataLootBoxes : DataCollection
    {
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.LootBox;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataLootBox(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataLootBox(this.Items.Count.ToString(), reference);
        }
    }
}
