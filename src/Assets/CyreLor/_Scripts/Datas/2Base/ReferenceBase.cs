/*
 * Serializable reference record with an id, sort order, type, draw flag and clear-version, which
 * converts to and from a string-keyed dictionary. The linked Data is looked up through the
 * reference type on first read and cached in a field that is not serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace CyreLor {
	public abstract class ReferenceBase : IReference {
		[SerializeField]
		private string id = "";
		public virtual string Id {
			get { return id; }
			set { id = value; }
		}

		[SerializeField]
		private long order = -1;
		public long Order {
			get { return order; }
			set { order = value; }
		}
			
		[SerializeField]
		private ReferenceType type;
		public virtual ReferenceType Type {
			get { return type; }
		}

		[SerializeField]
		private string clearVersion = "";
		public string ClearVersion {
			get { return clearVersion; }
		}

		[NonSerialized]
		private Data data;
		/// <summary>
		/// Looked up once by Type and Id and then cached, so a later change of Id does not refresh
		/// it.
		/// </summary>
		public virtual Data Data {
			get {
				if (data == null) {
					data = Type.GetData <Data>(Id);
				}
				return data;
			}
		}

		[SerializeField]
		private bool draw = true;
		public bool Draw {
			get { return draw; }
		}



		public ReferenceBase () {
			
		}

		public ReferenceBase (Dictionary <string, object> dictionary) {
			Deserealize(dictionary);
		}



		public virtual Dictionary <string, object> Serialize () {
			return new Dictionary <string, object> () {
				{"id", id},
				{"order", order},
				{"type", (long)Type},
				{"draw", draw},
			};
		}

		public virtual void Deserealize (Dictionary <string, object> dictionary) {
			// A null dictionary leaves the field defaults in place, such as order -1.
			if (dictionary == null) {
				return;
			}

			id = dictionary.Extract <string>("id");
			order = dictionary.Extract <long>("order");
			// The type is stored as a long and narrowed through int into the enum.
			type = (ReferenceType)(int)dictionary.Extract <long>("type");
			draw = dictionary.Extract <bool>("draw");
		}
	}
}
