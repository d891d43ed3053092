/*
 * A resource quest that adds serialized min and max bounds, exposed read-only; both constructors
 * only pass through to the base class.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	[Serializable]
	public class ReferenceQuestResourceRandomized : ReferenceQuestResource
	{
		[SerializeField]
		private long minValue;
		public long MinValue => minValue;
		
		[SerializeField]
		private long maxValue;
		public long MaxValue => maxValue;

		public ReferenceQuestResourceRandomized(Dictionary<string, object> dictionary) : base(dictionary: dictionary)
		{
		}
		public ReferenceQuestResourceRandomized()
		{
		}
	}
}
