namespace CyreLor
{
	/// <summary>
	/// Условие (открытия, награды, таймера).
	/// </summary>
	public interface IRequirement : IReference
	{
		bool IsNull { get; }

		string Description { get; }

		string Text(IPayer payer);

		bool Check(IPayer payer);

		double Percent(IPayer payer);
	}
}
