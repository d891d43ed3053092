/*
 * Holds the player's collection of garage cars, built from the ReferenceType.Units config. Create
 * turns saved dictionaries or config items into DataUnitTraffic, and a new item's id is the
 * current count, so the third car created gets "2".
 */
namespace CyreLor.TRAFFIC
{
    using System.Collections.Generic;

    /// <summary>
    /// Машины игрока; Current — та, на которой он едет.
    /// </summary>
    public class DataUnitsTraffic : DataCollection
    {
        public DataUnitTraffic Current
        {
            get
            {
                // Returns the first car flagged IsCurrent, or null when none is flagged.
                foreach (DataUnitTraffic unit in Items)
                {
                    if (unit.IsCurrent)
                    {
                        return unit;
                    }
                }
                return null;
            }
            set
            {
                // Marks only the given car as current and clears all the others, then sends once.
                // Assigning null, or a car not in Items, leaves no car current.
                foreach (DataUnitTraffic unit in Items)
                {
                    unit.IsCurrent = unit == value;
                }
                Send();
            }
        }

        public new ReferenceUnitsTraffic Reference
        {
            get { return (ReferenceUnitsTraffic)base.Reference; }
        }

        protected override ReferenceType ReferenceType
        {
            get { return ReferenceType.Units; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataUnitTraffic(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataUnitTraffic(Items.Count.ToString(), reference);
        }
    }
}
