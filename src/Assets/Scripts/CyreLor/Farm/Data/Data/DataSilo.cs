/*
 * Holds one silo level entry. It adds no data of its own: Serialize and Deserealize only defer to
 * the base Data, and Reference exposes the entry as a ReferenceSilo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    using static ExtensionsBase;

    public class DataSilo : Data
    {
        private ReferenceSilos cRef;
        /// <summary>
        /// Fetches the silos reference collection on first read and keeps it.
        /// </summary>
        private ReferenceSilos CRef => cRef == null ? cRef = GetRefs<ReferenceSilos>(ReferenceType.Silos) : cRef;

        public new ReferenceSilo Reference => (ReferenceSilo)base.Reference;

        public DataSilo(string id, IReference reference) : base(id, reference)
        {
        }

        public DataSilo(Dictionary<string, object> data) : base(data)
        {
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }

    }
}
