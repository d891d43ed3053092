/*
 * Inspector-serialized pointer that holds a reference type as an int plus an id. It resolves the
 * matching Data, the reference and their collections on first use and caches each one.
 */
using UnityEngine;



namespace CyreLor {
	[System.Serializable]
	public class ReferenceGetter {
		[SerializeField]
		private int referenceType;

		[SerializeField]
		private string referenceId = "";

		private Data data;
		public Data Data {
			get {
				if (data == null) {
					data = ((ReferenceType)referenceType).GetData <Data>(referenceId);
				}
				return data;
			}
		}

		private ReferenceBase reference;
		public ReferenceBase Reference {
			get {
				if (reference == null) {
					reference = ((ReferenceType)referenceType).GetRef <ReferenceBase>(referenceId);
				}
				return reference;
			}
		}

		private DataCollection dataCollection;
		private ReferenceCollection referenceCollection;



		/// <summary>
		/// The collection is fetched and cached as the base type and then cast with 'as'. A T that
		/// does not match therefore gives null instead of an exception.
		/// </summary>
		public T GetDatas <T> () where T : DataCollection {
			if (dataCollection == null) {
				dataCollection = ((ReferenceType)referenceType).GetDatas <DataCollection>();
			}
			return dataCollection as T;
		}

		public T GetRefs <T> () where T : ReferenceCollection {
			if (referenceCollection == null) {
				referenceCollection = ((ReferenceType)referenceType).GetRefs <ReferenceCollection>();
			}
			return referenceCollection as T;
		}



		public T GetData <T> () where T : Data {
			return this.Data as T;
		}

		public T GetRef <T> () where T : ReferenceBase {
			return this.Reference as T;
		}
	}
}
