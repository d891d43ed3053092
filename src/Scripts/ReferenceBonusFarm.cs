/*
 * Adds a dynamic flag and a slot group to a permanent bonus reference, and carries both through
 * the base dictionary round trip under the keys "dynamic" and "slotGroup".
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	[System.Serializable]
	public class ReferenceBonusFarm : ReferencePermanentBonus
	{
		[SerializeField] private bool dynamic = false;
		[SerializeField] private int slotGroup = -1;

		public bool Dynamic { get { return dynamic; } set { dynamic = value; } }
		public int SlotGroup { get { return slotGroup; } set { slotGroup = value; } }
		/// <summary>
		/// The default slot group of -1, or any negative value, means no slot attachment.
		/// </summary>
		public bool SlotAttachment { get { return SlotGroup >= 0; } }

		public ReferenceBonusFarm(Dictionary<string, object> dictionary) : base(dictionary)
		{
		}

		public override Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> dictionary = base.Serialize();
			dictionary["dynamic"] = dynamic;
			dictionary["slotGroup"] = slotGroup;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			object value;
			// A missing key leaves the current field value as it is, so older dictionaries keep
			// false and -1.
			if (dictionary.TryGetValue("dynamic", out value))
				dynamic = System.Convert.ToBoolean(value);
			if (dictionary.TryGetValue("slotGroup", out value))
				slotGroup = System.Convert.ToInt32(value);
		}
	}
}
