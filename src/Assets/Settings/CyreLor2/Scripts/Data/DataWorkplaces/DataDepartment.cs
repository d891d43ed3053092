/*
 * Department record that owns a nested collection of rooms. It loads that collection from the
 * "rooms" entry of its saved dictionary and writes it back there on Serialize.
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor;

namespace CyreLor
{
    public class DataDepartment : Data
    {
        private DataRooms rooms;

        public DataRooms Rooms
        {
            get { return rooms; }
            set { rooms = value; }
        }

        public ReferenceDepartment Reference
        {
            // Resolved on each access by looking up ReferenceId in the shared references
            // container, not cast from the base reference.
            get { return ExtensionsBase.Instance<IReferencesContainer>(StaticType.ReferencesContainer).GetRefs<ReferenceDepartments>(ReferenceType.Department).GetRef<ReferenceDepartment>(ReferenceId); }
        }

        public DataDepartment(Dictionary<string, object> dictionary) : base(dictionary)
        {
            Rooms = new DataRooms();
            Rooms.Load("rooms", dictionary);
        }
        public DataDepartment(string id, IReference reference) : base(id, reference)
        {
            // Fresh departments start with an empty rooms collection that is not loaded from any
            // dictionary.
            Rooms = new DataRooms();
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["rooms"] = Rooms.Serialize();
            return dict;
        }
    }
}
