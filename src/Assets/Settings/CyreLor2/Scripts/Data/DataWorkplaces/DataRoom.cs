/*
 * Room record holding a purchased flag and a nested workplaces collection. Both are read from and
 * written to its dictionary under "bought" and "workplaces".
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor;

namespace CyreLor
{
    public class DataRoom : Data
    {
        private bool bought;
        private DataWorkplaces workplaces;

        public bool Bought
        {
            get { return bought; }
            set { bought = value; }
        }

        public DataWorkplaces Workplaces
        {
            get { return workplaces; }
            set { workplaces = value; }
        }

        public ReferenceRoom Reference {

            // Looked up in the references container by ReferenceId on every access.
            get { return ExtensionsBase.Instance<IReferencesContainer>(StaticType.ReferencesContainer).GetRefs<ReferenceRooms>(ReferenceType.Room).GetRef<ReferenceRoom>(ReferenceId); }
        }


        public DataRoom(Dictionary<string, object> dictionary) : base(dictionary)
        {
            Workplaces = new DataWorkplaces();
            Workplaces.Load("workplaces", dictionary);
            // Only this constructor reads the flag, so rooms built from a reference start
            // unbought.
            bought = dictionary.Extract<bool>("bought");
        }

        public DataRoom(string id, IReference reference) : base(id, reference)
        {
            Workplaces = new DataWorkplaces();
        }



        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["workplaces"] = Workplaces.Serialize();
            dict["bought"] = Bought;
            return dict;
        }
    }
}
