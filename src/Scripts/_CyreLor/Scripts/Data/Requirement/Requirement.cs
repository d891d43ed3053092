/*
 * Abstract base for requirements. The default answers are: always met, fully complete (percent 1),
 * count 0 and empty text, with Update doing nothing. Serialize tags the dictionary with the
 * subclass's requirement type and the Requirement system type so the kind can be identified again.
 */
using System;
using System.Collections.Generic;

namespace CyreLor
{
	[Serializable]
	public abstract class Requirement : ReferenceIcon, IRequirement
	{
		public abstract string RequirementType { get; }

		public virtual bool IsNull => false;
		public virtual string Description { get; set; }
		public virtual string Text(IPayer payer)
		{
			return "";
		}

		public virtual bool Check(IPayer payer)
		{
			return true;
		}

		public virtual void Update(IPayer payer)
		{

		}

		public virtual double Percent(IPayer payer)
		{
			return 1;
		}
		public virtual double Count(IPayer payer)
		{
			return 0;
		}
		public Requirement(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
		public override Dictionary<string, object> Serialize()
		{
			var dictionary = base.Serialize();
			dictionary["requirementType"] = RequirementType;
			// The system type is stored as a long.
			dictionary["type"] = (long)ReferenceSystemType.Requirement;
			return dictionary;
		}
		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
		}
	}
}
