/*
 * Tracks whether one cube entry is in use and saves that flag under "used". An entry built from a
 * reference starts in use only if the reference is marked default. Deserealize reads the flag back
 * from saved data. SetUse changes the flag and then calls Send.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataCube : Data
    {
        public bool Used { get; set; }

        public void SetUse(bool value)
        {
            this.Used = value;
            // Send is called on each SetUse, even when the value does not change.
            this.Send();
        }

        #region REFERENCE
        public ReferenceCube Reference
        {
            get
            {
                return (ReferenceCube)base.Reference;
            }
        }
        #endregion
        #region CONSTRUCT
        public DataCube(Dictionary<string, object> data) : base(data)
        {
        }

        public DataCube(string id, IReference reference) : base(id, reference)
        {
            this.Used = this.Reference.IsDefault;
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["used"] = this.Used;
            return serialize;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.Used = data.Extract<bool>("used");
        }
        #endregion
    }
}
