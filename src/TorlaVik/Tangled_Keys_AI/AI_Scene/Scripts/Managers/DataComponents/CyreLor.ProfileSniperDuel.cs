/*
 * Player profile that adds a weapons data collection to the base collections. It loads and saves
 * the weapons under the "weapons" key, returns them for ReferenceType.Weapons, and raises
 * ProfileLoaded once loading is done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class ProfileSniperDuel : ProfileBase
	{
		private DataWeapons weapons = new DataWeapons();

        protected override List<DataCollection> GetCollections()
        {
            // The weapons are added to the base collections, so anything the base class does with
            // GetCollections includes them.
            List<DataCollection> collections = base.GetCollections();
            collections.Add(this.weapons);
            return collections;
        }
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            // The change handler is subscribed after the weapons have loaded, so the load itself
            // does not trigger OnChanged.
            this.weapons.Load("weapons", data);
            this.weapons.OnChangedCollection += this.OnChanged;
            //-------------------------------------------------------------------
            this.Event(Message.ProfileLoaded);
        }
        
        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Weapons:
                    // The as cast gives null when T is not a type the weapons object can be cast
                    // to.
                    return this.weapons as T;

                default:
                    return base.GetDatas<T>(type);
            }
        }
        
        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            dict["weapons"] = this.weapons.Serialize();
            return dict;
        }
	}
}
