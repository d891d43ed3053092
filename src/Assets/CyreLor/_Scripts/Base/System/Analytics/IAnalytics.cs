using System.Collections.Generic;



namespace CyreLor {
	/// <summary>
	/// Аналитика: события и покупки.
	/// </summary>
	public interface IAnalytics {
		void SendEvent (string eventName, Dictionary <string, object> data);

		/// <summary>
		/// Check an in-app item here before reporting it with SendPurchase.
		/// </summary>
		bool Validate (IInAppItem item);

		void SendPurchase (IInAppItem item);
	}
}
