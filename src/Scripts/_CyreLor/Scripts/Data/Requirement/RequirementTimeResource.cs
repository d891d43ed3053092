using System.Collections.Generic;
using System;
using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Условие по времени: ресурс хранит метку времени последнего раза, условие выполнено, когда прошло seconds секунд.
	/// </summary>
	[Serializable]
	public class RequirementTimeResource : Requirement
	{
		[SerializeField]
		private string resourceId = "";

		[SerializeField]
		private long seconds;

		public override string RequirementType => "requirement.timeResource";

		public long Seconds
		{
			get { return seconds; }
			set { seconds = value; }
		}

		/// <summary>
		/// Ресурс с меткой времени (секунды unix).
		/// </summary>
		public DataResource DataResource => ReferenceType.Resources.GetData<DataResource>(resourceId);

		/// <summary>
		/// Секунд до выполнения; меньше нуля — срок уже прошёл.
		/// </summary>
		public double Left => GetLeft(DataResource);

		private DataResource GetTime(IPayer payer)
		{
			return payer.GetDatas<DataCollection>(ReferenceType.Resources).GetItem<DataResource>(resourceId);
		}

		private double GetLeft(DataResource time)
		{
			return time.Value + seconds - ExtensionsBase.CurrentTime();
		}

		public override bool Check(IPayer payer)
		{
			return GetLeft(GetTime(payer)) <= 0;
		}

		/// <summary>
		/// Запомнить текущее время: отсчёт начинается заново.
		/// </summary>
		public override void Update(IPayer payer)
		{
			GetTime(payer).Set(ExtensionsBase.CurrentTime());
		}

		public void Update()
		{
			DataResource.Set(ExtensionsBase.CurrentTime());
		}

		/// <summary>
		/// Сколько периодов прошло с последнего раза.
		/// </summary>
		public override double Count(IPayer payer)
		{
			return (ExtensionsBase.CurrentTime() - GetTime(payer).Value) / seconds;
		}

		public override string Text(IPayer payer)
		{
			return GetLeft(GetTime(payer)).ToTime();
		}

		public override Dictionary<string, object> Serialize()
		{
			var dictionary = base.Serialize();
			dictionary["resourceId"] = resourceId;
			dictionary["seconds"] = seconds;
			return dictionary;
		}

		public override void Deserealize(Dictionary<string, object> dictionary)
		{
			base.Deserealize(dictionary);
			resourceId = dictionary.Extract<string>("resourceId");
			seconds = dictionary.Extract<long>("seconds");
		}

		public RequirementTimeResource(Dictionary<string, object> dictionary) : base(dictionary: dictionary) { }
	}
}
