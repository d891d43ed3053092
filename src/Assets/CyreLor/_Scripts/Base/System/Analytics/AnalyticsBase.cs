/*
 * Default analytics service registered under StaticType.Analytics. Every item validates as true,
 * and purchase, event and ad reports do nothing unless overridden.
 */
using System.Collections.Generic;
using UnityEngine;



namespace CyreLor {
	public class AnalyticsBase : StaticBehaviour, IAnalytics {
		public override StaticType StaticType {
			get { return StaticType.Analytics; }
		}



		public virtual bool Validate (IInAppItem item) {
			return true;
		}

		public virtual void SendPurchase (IInAppItem item) {
			
		}

		public virtual void SendEvent (string eventName, Dictionary <string, object> data) {
			
		}

		public virtual void SendADS (string eventName, Dictionary <string, object> data) {
			
		}
	}
}
