/*
 * Profile data for one splat unit, with two flags: whether the player owns it and whether it is
 * the selected unit. New records copy both flags from the reference's IsDefault, so a default unit
 * starts owned and selected. Both flags are written under "isCurrent" and "isOwn" and read back
 * from the same keys.
 */
using System.Collections.Generic;

namespace CyreLor
{
	public class DataUnitSplat : Data
	{
		public bool IsCurrent { get; set; }
        public bool IsOwn { get; set; }

        public void SetCurrent(bool value)
        {
            this.IsCurrent = value;
        }

        public ReferenceUnitSplat Reference
        {
            get { return (ReferenceUnitSplat)base.Reference; }
        }
        //=======================================================================
        public DataUnitSplat(string id, IReference reference) : base(id, reference)
        {
            // Reference must already be a ReferenceUnitSplat, because the cast in the property is
            // unchecked.
            this.IsCurrent = this.Reference.IsDefault;
            this.IsOwn = this.Reference.IsDefault;
        }

        /// <summary>
        /// The flags are not set here; this constructor relies on the base constructor going
        /// through Deserealize to restore them.
        /// </summary>
        public DataUnitSplat(Dictionary<string, object> data) : base(data)
        {
        }
        //=======================================================================

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.IsCurrent = ExtensionsBase.Extract<bool>(data, "isCurrent");
            this.IsOwn = ExtensionsBase.Extract<bool>(data, "isOwn");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            dict["isCurrent"] = this.IsCurrent;
            dict["isOwn"] = this.IsOwn;
            return dict;
        }
	}
}
