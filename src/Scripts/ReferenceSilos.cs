/*
 * Keeps silo references and the path to their icons. CreateItem builds one silo from a dictionary,
 * and Save and Items convert between the generic reference list and the typed silo list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceSilos : ReferenceCollection
	{
		[SerializeField] private string siloIconsPath = "";
		[SerializeField] private List<ReferenceSilo> items = null;

		public string SiloIconsPath { get { return siloIconsPath; } }

		public override List<IReference> Items => items.Convert();

		public override void Save(List<IReference> list)
		{
			items = list.Convert<ReferenceSilo>();
		}

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			return new ReferenceSilo(dictionary);
		}
	}
}
