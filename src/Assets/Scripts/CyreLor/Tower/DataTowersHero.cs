/*
 * Collection of DataTowerHero entries for ReferenceType.Towers. Items made from references take
 * the current item count as id, so ids follow list order.
 */
using System.Collections.Generic;

using UnityEngine;

namespace CyreLor
{
    public class DataTowersHero : DataCollection
    {
        protected override ReferenceType ReferenceType => ReferenceType.Towers;

        protected override Data Create(Dictionary<string, object> dictionary) => new DataTowerHero(dictionary);

        protected override Data Create(IReference reference) => new DataTowerHero(Items.Count.ToString(), reference);
    }
}
