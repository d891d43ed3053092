/*
 * Holds a quest's grades as a list and offers a lookup by level. Save and CreateItem convert
 * between generic references and grades.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestGrades : ReferenceCollection
	{
		[SerializeField]
		private List<ReferenceQuestGrade> items;
		public override List<IReference> Items => items.Convert();
		private Dictionary<long, ReferenceQuestGrade> itemsByLevel;
		public Dictionary<long, ReferenceQuestGrade> ItemsByLevel
		{
			get
			{
				// The map is built on first access from the current items and then kept; Save
				// replaces items without clearing it.
				if (itemsByLevel == null)
				{
					itemsByLevel = new Dictionary<long, ReferenceQuestGrade>();
					foreach (var item in items)
					{
						// Grades sharing a level overwrite each other, so the one listed last
						// wins.
						itemsByLevel[item.Level] = item;
					}
				}
				return itemsByLevel;
			}
		}

		public override void Save(List<IReference> list)
		{
			items = list.Convert<ReferenceQuestGrade>();
		}

		public override IReference CreateItem(Dictionary<string, object> dictionary)
		{
			return new ReferenceQuestGrade(dictionary);
		}

		public ReferenceQuestGrades() { }
	}
}
