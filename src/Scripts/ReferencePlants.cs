/*
 * Holds the plant references plus the per-level plant tuning lists that DataPlant reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferencePlants : ReferenceCollection
	{
		public List<int> plantCountProfitMods = new List<int>();
		public List<int> plantCountIntervalsMods = new List<int>();
		public int plantLevelsCount = 5;
		/// <summary>
		/// Indexed by plant level. DataPlant takes its part count from this list, so it needs one
		/// entry for each level a plant can reach.
		/// </summary>
		public List<int> plantLevelsPartsCount = new List<int>();
		public List<string> plantLevelsIcons = new List<string>();
		public List<Color> plantLevelsColors = new List<Color>();
		public List<Color> plantLevelsColorsBorder = new List<Color>();
		public List<Color> plantRaritiesColors = new List<Color>();
		public List<string> fencesSprites = new List<string>();
		/// <summary>
		/// Also indexed by level. DataPlant adds 1 to the entry, so an entry of 0.5 yields a 1.5
		/// bonus.
		/// </summary>
		[SerializeField] private List<float> plantLevelsProfitBonuses = new List<float>();
		public List<float> PlantLevelsProfitBonuses { get { return plantLevelsProfitBonuses; } }

		[SerializeField] public List<ReferencePlant> items;
		public override List<IReference> Items => items.Convert();

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			return new ReferencePlant(dictionary);
		}

		public override void Save(List<IReference> list)
		{
			items = list.Convert<ReferencePlant>();
		}
	}
}
