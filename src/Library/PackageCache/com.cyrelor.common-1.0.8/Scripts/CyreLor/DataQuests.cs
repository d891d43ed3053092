/*
 * Collection of quest entries for the Quests reference type. After saved data is loaded, it
 * attaches the common profile as payer. This initializes only the quests whose reference sets
 * CheckOnInit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DataQuests : DataCollection
    {
        #region CONSTRUCT
        protected override ReferenceType ReferenceType
        {
            get
            {
                return ReferenceType.Quests;
            }
        }

        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataQuest(dictionary);
        }

        protected override Data Create(IReference reference)
        {
            return new DataQuest(this.Items.Count.ToString(), reference);
        }

        public override void Load(Dictionary<string, object> data)
        {
            base.Load(data);
            this.Attach(ExtensionsBase.Instance<IProfileCommon>(StaticType.ProfileCommon));
        }
        #endregion

        /// <summary>
        /// Because Attach is virtual, a subclass can override it. Load calls it after base.Load, so
        /// the items already exist when it runs.
        /// </summary>
        public virtual void Attach(IPayer payer)
        {
            foreach (DataQuest data in this.Items)
            {
                if (data.Reference.CheckOnInit)
                {
                    data.Init(payer);
                }
            }
        }
    }
}
