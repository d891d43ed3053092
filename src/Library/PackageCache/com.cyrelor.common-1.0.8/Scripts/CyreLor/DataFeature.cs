/*
 * Holds whether a feature has been shown, saved under "show". Whether the feature is opened is
 * decided by its reference's requirement for a given payer. Subscribe hooks the feature to the
 * merge unit whose level matches the requirement's unit level. After that, each change of that
 * unit calls Send while the feature is still unshown. SetShow marks the feature shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataFeature : Data
    {
        public bool Show { get; set; }

        public void Subscribe()
        {
            DataUnitMerge unit;
            // When ItemsByLevel has no matching level, nothing is subscribed. Each successful call
            // adds another handler, so calling Subscribe twice doubles the callbacks.
            if (!ExtensionsBase.GetDatas<DataUnitsMerge>(ReferenceType.Units).ItemsByLevel.TryGetValue(this.Reference.Requirement.UnitLevel, out unit))
            {
                return;
            }
            unit.OnChangedItem += this.OnChangedUnit;
        }

        private void OnChangedUnit()
        {
            if (!this.Show)
            {
                this.Send();
            }
        }

        public void SetShow()
        {
            this.Show = true;
            this.Send();
        }

        public bool Opened(IPayer payer)
        {
            return this.Reference.Requirement.Check(payer);
        }

        #region REFERENCE
        public ReferenceFeature Reference
        {
            get
            {
                return (ReferenceFeature)base.Reference;
            }
        }
        #endregion
        #region CONSTRUCT
        public DataFeature(Dictionary<string, object> data) : base(data)
        {
        }

        public DataFeature(string id, IReference reference) : base(id, reference)
        {
        }

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["show"] = this.Show;
            return serialize;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.Show = data.Extract<bool>("show");
        }
        #endregion
    }
}
