/*
 * Collection of splat unit data with a Current property. The getter returns the first unit whose
 * IsCurrent flag is set. The setter clears the flag on every other unit and sends the collection.
 */
using System.Collections.Generic;

namespace CyreLor
{
	public class DataUnitsSplat : DataCollection
	{
		public DataUnitSplat Current
        {
            get
            {
                // Returns the first flagged unit in list order, or null when no unit is flagged.
                foreach (DataUnitSplat unit in this.Items)
                {
                    if (unit.IsCurrent == true)
                    {
                        return unit;
                    }
                }

	            return null;
            }
            set
            {
                foreach (DataUnitSplat unit in this.Items)
                {
                    // After this loop at most the given unit is flagged. A null value, or a unit
                    // that is not in Items, clears the flag on every unit.
                    unit.IsCurrent = unit == value;
                }

                this.Send();
            }
        }
        //=======================================================================

        protected override ReferenceType ReferenceType
        {
            get { return CyreLor.ReferenceType.Units; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataUnitSplat(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // The id is the count before insertion, so the fourth unit created gets id "3". Ids
            // stay unique only while units are never removed.
            return new DataUnitSplat(this.Items.Count.ToString(), reference);
        }
        //=======================================================================
        #region Serialize Deserealize

        public override Dictionary<string, object> Serialize()
        {
            // Serialize and Load only delegate to the base class.
            return base.Serialize();
        }

        public override void Load(Dictionary<string, object> data)
        {
            base.Load(data);
        }

        #endregion //Serialize Deserealize
	}
}
