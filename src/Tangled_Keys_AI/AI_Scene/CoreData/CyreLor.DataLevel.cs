/*
 * Runtime progress record for one level: start and end times, step count and skip and completion
 * flags. Begin stamps the start time and End stamps the end time, the result and the completion
 * flag; each of them pushes the data with Send. Only Completed is written and read back in
 * serialization, so the times, steps and Skipped are not persisted.
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
	public class DataLevel : Data
	{
		public double StartTime { get; set; }
        public double EndTime { get; set; }
        public Int64 Steps { get; set; }

        public double Duration
        {
            // Only meaningful after both Begin and End have run; before that it is computed from
            // default values.
            get { return this.EndTime - this.StartTime; }
        }

        public bool Skipped { get; set; }
        public bool Completed { get; set; }

        public ReferenceLevel Reference
        {
            get { return (ReferenceLevel)base.Reference; }
        }
        //=======================================================================

        public void Begin()
        {
            this.StartTime = ExtensionsBase.CurrentTime();
            this.Send();
        }
        //=======================================================================

        public void End(bool skip, Int64 steps)
        {
            this.EndTime = ExtensionsBase.CurrentTime();
            this.Skipped = skip;
            this.Steps = steps;
            // End always sets Completed to true, including when the level was skipped.
            this.Completed = true;
            this.Send();
        }

        public DataLevel(string id, IReference reference) : base(id, reference)
        {
        }

        public DataLevel(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            
            // The value is read from the "completed" key, the same key that Serialize writes.
            this.Completed = ExtensionsBase.Extract<bool>(data, "completed");
        }

        public override Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dict = base.Serialize();
            dict["completed"] = this.Completed;
            return dict;
        }
	}
}
