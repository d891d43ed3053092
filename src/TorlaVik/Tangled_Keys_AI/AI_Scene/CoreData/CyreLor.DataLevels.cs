/*
 * Tracks a position in a level sequence as a zero-based counter, Current, and maps it onto the
 * stored DataLevel items. Past the last item, the counter wraps into a repeating tail that starts
 * at the reference's StartCycle. StartLevel begins the mapped level. EndLevel ends it with the
 * skip flag and move count, advances Current, then calls Send. The counter is saved under the
 * "current" key alongside the base collection data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class DataLevels : DataCollection
	{
		public string CurrentLevelName
        {
            // Shows the zero-based counter as a one-based name, so Current 0 reads "1".
            get { return (this.Current + 1).ToString(); }
        }
        
        public Int64 Current { get; set; }

        public DataLevel PreviousLevel
        {
            get
            {
                // Same wrap as CurrentLevel applied to Current minus one, so after EndLevel
                // advances the counter this yields the level just ended.
                if (this.Current - 1 > this.Items.Count - 1)
                {
                    Int32 index = this.Reference.StartCycle + (Int32)((this.Current - 1 - this.Reference.StartCycle) % (this.Items.Count - this.Reference.StartCycle));
                    return (DataLevel)this.Items[index];
                }

                return (DataLevel)this.Items[(Int32)(this.Current - 1)];
            }
        }

        public DataLevel CurrentLevel
        {
            get
            {
                // Past the last item, the counter cycles through items StartCycle to Count-1; e.g.
                // Count 10, StartCycle 4, Current 12 gives 4 + (8 % 6) = 6.
                if (this.Current > this.Items.Count - 1)
                {
                    Int32 index = this.Reference.StartCycle + (Int32)((this.Current - this.Reference.StartCycle) % (this.Items.Count - this.Reference.StartCycle));
                    return (DataLevel)this.Items[index];
                }
            
                return (DataLevel)this.Items[(Int32)this.Current];
            }
        }

        public ReferenceLevels Reference
        {
            get { return (ReferenceLevels)base.Reference; }
        }
        //=======================================================================

        public void EndLevel(bool skip, Int64 moves)
        {
            if (this.CurrentLevel == null)
            {
                UnityEngine.Debug.LogError("All levels complete!");
                return;
            }
        
            this.CurrentLevel.End(skip, moves);
            // Advances only after End, so End runs on the level that was played; Send then
            // publishes the new counter.
            this.Current++;
        
            this.Send();
        }
        //=======================================================================

        public void StartLevel()
        {
            if (this.CurrentLevel == null)
            {
                UnityEngine.Debug.LogError("All levels complete!");
                return;
            }
        
            this.CurrentLevel.Begin();
        }
        //=======================================================================

        protected override CyreLor.ReferenceType ReferenceType
        {
            get { return CyreLor.ReferenceType.Scenes; }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataLevel(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            // Names each new level by its position, the item count before it is added.
            return new DataLevel(this.Items.Count.ToString(), reference);
        }
        //=======================================================================
        #region Serialize Deserealize

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            dict["current"] = this.Current;
            return dict;
        }

        public override void Load(Dictionary<string, object> data)
        {
            base.Load(data);
            // Read after the base data, from the same "current" key Serialize writes.
            this.Current = ExtensionsBase.Extract<Int64>(data, "current");
        }

        #endregion //Serialize Deserealize
	}
}
