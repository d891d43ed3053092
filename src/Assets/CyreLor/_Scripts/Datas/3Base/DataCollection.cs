/*
 * Holds the runtime data items of one reference type, indexes them in a list and two maps, and
 * persists them through the files service. Loading reads the "items" list, either refreshing an
 * item with the same id or creating a new one. Init then adds an item for every reference not yet
 * present when the reference collection asks for full initialization. Item changes, Add(string)
 * and Remove all raise Send, which sets Changed, and Save writes only while Changed is set and
 * then clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace CyreLor {
	public abstract class DataCollection {
		/// <summary>
		/// Subclasses name the reference type, which keys the file used by Load and Save and the
		/// lookup of the matching reference collection.
		/// </summary>
		protected abstract ReferenceType ReferenceType { get; }



		public Action OnChangedCollection {
			get;
			set;
		}

		public bool Changed {
			get;
			set;
		}

		public virtual double EarningPerSecond {
			get { return 0; }
		}

		/// <summary>
		/// Items, Dictionary and DictionaryId are kept in step by both Add overloads and by Remove;
		/// Dictionary is keyed by ReferenceId, DictionaryId by Id.
		/// </summary>
		private List <Data> items = new List<Data>();
		public virtual List <Data> Items {
			get { return items; }
		}

		private Dictionary <string, Data> dictionary;
		public Dictionary <string, Data> Dictionary {
			get {
				if (dictionary == null) {
					dictionary = new Dictionary <string, Data> ();
				}
				return dictionary;
			}
		}
		private Dictionary <string, Data> dictionaryId;
		public Dictionary <string, Data> DictionaryId {
			get {
				if (dictionaryId == null) {
					dictionaryId = new Dictionary <string, Data> ();
				}
				return dictionaryId;
			}
		}

		/// <summary>
		/// Looks up by reference id, not data id; a missing key logs a warning and returns null,
		/// and an item of another type also yields null through the as cast.
		/// </summary>
		public T GetItem <T> (string id) where T : Data {
			Data data = null;
			if (Dictionary.TryGetValue(id, out data) == true) {
				return data as T;
			}
			Debug.LogWarningFormat("'{0}' data '{1}' was not found!", Reference.Type, id);
			return null;
		}

		[NonSerialized]
		private ReferenceCollection reference;
		/// <summary>
		/// Resolved from the reference type on first use and cached afterwards.
		/// </summary>
		public ReferenceCollection Reference {
			get {
				if (reference == null) {
					reference = this.ReferenceType.GetRefs <ReferenceCollection>();
				}
				return reference;
			}
		}



		/// <summary>
		/// An entry whose "id" is already known refreshes that item in place and resets its Type,
		/// without re-indexing or subscribing again. New entries come from Create, and one with an
		/// empty Id is dropped before it is indexed.
		/// </summary>
		protected virtual void Add (Dictionary <string, object> dictionary) {
			Data data = null;
			if (DictionaryId.TryGetValue(dictionary.Extract <string>("id"), out data) == true) {
				data.Deserealize(dictionary);
				data.Type = this.ReferenceType;
			}
            else {
                data = Create(dictionary);
                data.Type = this.ReferenceType;

                if (data.Id.IsNullOrEmpty()) {
                    return;
                }

                this.Items.Add(data);
                this.Dictionary [data.ReferenceId] = data;
                this.DictionaryId [data.Id] = data;

                data.OnChangedItem += Send;
            }
		}

		

		/// <summary>
		/// Takes the built item as is and subscribes Send, so later changes to the item mark this
		/// collection as changed.
		/// </summary>
		protected virtual void Add (Data data) {
			this.Items.Add(data);
			Dictionary [data.ReferenceId] = data;
			DictionaryId [data.Id] = data;

			data.OnChangedItem += Send;
		}

		public virtual void Send () {
			Changed = true;

			if (OnChangedCollection != null) {
				OnChangedCollection();
			}
		}

		/// <summary>
		/// Load sets Changed, so the first Save after any load always writes.
		/// </summary>
		public void Save () {
			if (Changed == false) {
				return;
			}
			StaticType.Files.Instance <IFiles>().PutIntoFile(this.ReferenceType, Serialize());
			Changed = false;
		}



		protected virtual Data Create (Dictionary <string, object> dictionary) {
			return null;
		}

		protected virtual Data Create (IReference reference) {
			return null;
		}

		/// <summary>
		/// Resolves the reference by id in this type's reference collection and passes it to
		/// Create(IReference); without a collection it returns null.
		/// </summary>
		protected virtual Data Create (string referenceId) {
			ReferenceCollection collection = this.ReferenceType.GetRefs <ReferenceCollection>();
			if (collection != null) {
				return Create(collection.GetRef <ReferenceBase>(referenceId));
			}
			return null;
		}



		/// <summary>
		/// Stored items are extracted before Init, so Init only fills in references that are not
		/// already present.
		/// </summary>
		public virtual void Load (Dictionary <string, object> data) {
			Extract(data);
			Init();
			Changed = true;
		}

		public virtual void Load () {
			Load(StaticType.Files.Instance <IFiles>().GetFromFile(this.ReferenceType));
		}

		public virtual void Load (string key, Dictionary <string, object> data) {
			Load(data.Extract <Dictionary <string, object>>(key));
		}



		protected virtual void Extract (Dictionary <string, object> fullData) {
			var itemsData = fullData.Extract <List <object>>("items");
			if (itemsData != null) {
				foreach (var item in itemsData) {
					Add((Dictionary <string, object>)item);
				}
			}
		}

		/// <summary>
		/// Contains checks reference ids, so a reference whose Id already appears as a ReferenceId
		/// is not created a second time.
		/// </summary>
		protected virtual void Init () {
			ReferenceCollection collection = StaticType.ReferencesContainer.Instance <IReferencesContainer>().GetRefs <ReferenceCollection>(this.ReferenceType);
			if (collection != null && collection.FullInitialize == true) {
				foreach (var item in collection.Items) {
					if (Contains(item.Id) == false) {
						Add(Create(item));
					}
				}
			}
		}

		public void Add (string referenceId) {
			Add(Create(referenceId));
			Send();
		}

		/// <summary>
		/// Removes the last item in the list and unhooks its change handler; an empty collection
		/// returns without calling Send.
		/// </summary>
		public void Remove () {
			if (this.Items.Count == 0) {
				return;
			}
			Data data = this.Items [Items.Count - 1];
			this.Items.Remove(data);
			this.Dictionary.Remove(data.ReferenceId);
			this.DictionaryId.Remove(data.Id);
			data.OnChangedItem -= Send;
			Send();
		}

		public bool Contains (string key) {
			return Dictionary.ContainsKey(key);
		}



		/// <summary>
		/// Items whose Reference is null are left out of the output, so Save does not write them.
		/// </summary>
		public virtual Dictionary <string, object> Serialize () {
			Dictionary <string, object> fullData = new Dictionary <string, object>();

			List <object> listItems = new List<object>();
			foreach (var item in this.Items) {
				if (item.Reference == null) {
					continue;
				}
				listItems.Add(item.Serialize());
			}

			fullData ["items"] = listItems;

			return fullData;
		}
	}
}
