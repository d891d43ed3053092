/*
 * Quest data that also counts how often it was collected and keeps a target amount, writing both
 * into the base dictionary under completed and targetAmount and reading them back in Deserealize.
 */
using System.Collections.Generic;

namespace CyreLor.FARM
{
	public class DataQuestFarm : DataQuest
	{
		private long            completed;

		public long             Completed       => completed;
		public double           TargetAmount    { get; set; }
		public ReferenceQuestResource
		                        Reference       => (ReferenceQuestResource)base.Reference;

		public DataQuestFarm(string id, IReference reference) : base(id, reference)
		{
		}

		public DataQuestFarm(Dictionary<string, object> data) : base(data)
		{
		}

		public override Dictionary<string, object>
					            Serialize()
		{
			var result = base.Serialize();

			result["completed"]		= completed;
			result["targetAmount"]	= TargetAmount;

			return result;
		}

		public override bool    Collect(IPayer payer)
		{
			// Incremented before the base call, so the count grows even when base Collect returns
			// false.
			completed++;

			return base.Collect(payer);
		}

		public override void    Deserealize(Dictionary<string, object> data)
		{
			base.Deserealize(data);

			completed		= data.Extract<long>("completed");
			TargetAmount	= data.Extract<double>("targetAmount");
		}
	}
}
