/*
 * Base runtime data item tied to a reference by ReferenceId and Type, with dictionary
 * serialization and change notification through OnChangedItem. The value, bonus and payment
 * members are neutral defaults for subclasses: amounts and counts are zero, and every check,
 * payment and reward reports success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace CyreLor {
	public class Data : IData {
		public Action OnChangedItem {
			get;
			set;
		}

		public string ClearVersion {
			get;
			set;
		}

		/// <summary>
		/// Here it only raises OnChangedItem.
		/// </summary>
		public virtual void Reset () {
			Send();
		}

		public virtual void Set (params object[] parameters) {
			
		}

		public virtual double AmountValue {
			get { return 0; }
			set {  }
		}

		public virtual float GetBonus (SettingName settingName) {
			return 0;
		}

		public virtual double Score {
			get;
			set;
		}

		public virtual long PriceDependenceValue {
			get { return 0; }
		}



		private ReferenceType referenceType;
		public ReferenceType Type {
			get { return referenceType; }
			set { referenceType = value; }
		}

		private string referenceId = "";
		public string ReferenceId {
			get { return referenceId; }
			set { referenceId = value; }
		}
		
		private string id = "";
		public string Id {
			get { return id; }
			set { id = value; }
		}

		private IReference reference;
		public virtual IReference Reference {
			get {
				// Looked up again when no reference is cached or when the cached one's Id no
				// longer matches ReferenceId. A change of ReferenceId therefore takes effect on
				// the next read. A missing id is logged, and the lookup leaves reference null.
				if (reference == null || reference.Id != ReferenceId) {
					ReferenceCollection collection = this.Type.GetRefs <ReferenceCollection>();
					if (collection == null) {
						Debug.LogErrorFormat("Reference collection '{0}' was not found!", Type);
						return null;
					}

					if (collection.ItemsDict.TryGetValue(ReferenceId, out reference) == false) {
						Debug.LogErrorFormat("{0} with id '{1}' was not found!", Type, ReferenceId);
					}
				}
				return reference;
			}
		}



		public Data (Dictionary <string, object> data) {
			Deserealize(data);
		}

		/// <summary>
		/// Copies the reference's id and type; the reference object itself is resolved later
		/// through Reference.
		/// </summary>
		public Data (string id, IReference reference) {
			this.Id = id;
			this.ReferenceId = reference.Id;
			this.Type = reference.Type;
		}



		public virtual Dictionary <string, object> Serialize () {
			return new Dictionary <string, object> () {
				{"id", Id},
				{"refId", ReferenceId},
				{"type", (long)Type},
			};
		}
		public virtual void Deserealize (Dictionary <string, object> data) {
			Id = data.Extract <string>("id");
			// Accepts the short 'refId' key that Serialize writes and falls back to the longer
			// 'referenceId' key.
			ReferenceId = data.ContainsKey("refId") ? data.Extract <string>("refId") : data.Extract <string>("referenceId");
			Type = (ReferenceType)data.Extract <long>("type");
		}





		public virtual long GetMaximumCount (IPrice price, IPayer payer) {
			return 0;
		}

		public virtual bool CheckPay (IPrice price, IPayer payer, long count = 1) {
			return true;
		}

		public virtual bool Pay (IPrice price, IPayer payer, long count = 1) {
			return true;
		}

		public virtual bool Reward (IPrice price, IPayer payer, long count = 1) {
			return true;
		}

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		public void Send () {
			if (OnChangedItem != null) {
				OnChangedItem();
			}
		}
	}
}
