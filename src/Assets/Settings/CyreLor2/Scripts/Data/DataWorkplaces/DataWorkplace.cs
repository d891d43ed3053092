/*
 * Workplace record carrying a numeric grade, which is read from and written to the "grade" key.
 * Workplaces created from a reference start at grade 0.
 */
using System.Collections.Generic;
using CyreLor;

namespace CyreLor
{
    public class DataWorkplace : Data
    {
        private long grade;

        public long Grade
        {
            get { return grade; }
            set { grade = value; }
        }

        public DataWorkplace(Dictionary<string, object> dictionary) : base(dictionary)
        {
            Grade = dictionary.Extract<long>("grade");
        }

        public DataWorkplace(string id, IReference reference) : base(id, reference)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            var dict = base.Serialize();
            dict["grade"] = Grade;
            return dict;
        }
    }
}
