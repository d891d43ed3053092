/*
 * Base for a set of reference definitions of one type, with lazily built sorted and by-id views
 * over the subclass's Items. Update and Remove edit the list returned by Items, pass it to the
 * Save hook and drop both cached views so they rebuild on next access. Deserealize sends each
 * stored entry through Update, so known ids are refreshed and new ones appended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace CyreLor {
	public abstract class ReferenceCollection {
		[SerializeField]
		private ReferenceType type;

		[SerializeField]
		private bool fullInitialize = true;
		public bool FullInitialize {
			get { return fullInitialize; }
		}

		public abstract List <IReference> Items { get; }

		private List <IReference> itemsSorted;
		/// <summary>
		/// Built once from Items and sorted by Order ascending; Remove and Update reset it.
		/// </summary>
		public virtual List <IReference> ItemsSorted {
			get {
				if (itemsSorted == null) {
					itemsSorted = new List <IReference> (Items);
					itemsSorted.Sort((r1, r2) => r1.Order.CompareTo(r2.Order));
				}
				return itemsSorted;
			}
		}

		private Dictionary<string, IReference> itemsDict;
		/// <summary>
		/// If two items share an Id, the later one overwrites the earlier in the map.
		/// </summary>
		public Dictionary<string, IReference> ItemsDict {
			get {
				if (itemsDict == null) {
					itemsDict = new Dictionary<string, IReference>();
					if (Items != null) {
						foreach (var item in Items) {
							itemsDict [item.Id] = item;
						}
					}
				}
				return itemsDict;
			}
		}

		/// <summary>
		/// The first item's type takes precedence; the serialized field is used only while Items is
		/// empty.
		/// </summary>
		public virtual ReferenceType Type {
			get {
				if (Items.Count > 0) {
					return Items [0].Type;
				}
				return type;
			}
		}

		public abstract IReference CreateItem (Dictionary <string, object> dictionary);



		/// <summary>
		/// A missing id logs an error and still returns, giving null for class types.
		/// </summary>
		public T GetRef <T> (string referenceId) where T : IReference {
			IReference temp = null;
			if (ItemsDict.TryGetValue(referenceId, out temp) == false) {
				Debug.LogErrorFormat("Can't find resource: '{0}'", referenceId);
			}
			return (T)temp;
		}

		public ReferenceCollection () {
			
		}

		public ReferenceCollection (Dictionary <string, object> dictionary) {
			Deserealize(dictionary);
		}



		public virtual Dictionary<string, object> Serialize () {
			Dictionary<string, object> newData = new Dictionary<string, object>();

			//items
			List <object> listItems = new List<object>();
			foreach (var item in Items) {
				listItems.Add(item.Serialize());
			}
			newData ["items"] = listItems;

			//type
			newData["type"] = (long)Type;
			return newData;
		}

		public virtual void Deserealize (Dictionary<string, object> dictionary) {
			var itemsData= dictionary.Extract <List <object>>("items");
			if (itemsData != null) {
				foreach (var item in itemsData) {
					Update((Dictionary <string, object>)item);
				}
			} else {
				Debug.LogError("itemsData == null");
			}

			// Stored as a long and narrowed to int before the enum conversion, matching the long
			// written by Serialize.
			type = (ReferenceType)((int)dictionary.Extract <long>("type"));
		}



		/// <summary>
		/// Round-trips the last item through CreateItem, so the new entry starts with that item's
		/// values; at least one item must exist.
		/// </summary>
		public virtual Dictionary <string, object> NewItem () {
			return CreateItem(Items [Items.Count - 1].Serialize()).Serialize();
		}



		/// <summary>
		/// When several items share the id, the last match is the one removed.
		/// </summary>
		public void Remove (string id) {
			List <IReference> tempList = Items;
			IReference remove = null;
			foreach (var item in tempList) {
				if (item.Id == id) {
					remove = item;
				}
			}
			tempList.Remove(remove);
			Save(tempList);
			itemsDict = null;
			itemsSorted = null;
		}

		/// <summary>
		/// Unknown ids are created and appended; known ids are updated in place, leaving the caches
		/// as they are.
		/// </summary>
		public void Update (Dictionary <string, object> item) {
			string id = item.Extract <string>("id");
			IReference reference = null;
			if (ItemsDict.TryGetValue(id, out reference) == false) {
				IReference refCreate = CreateItem(item);
				List <IReference> tempList = Items;
				tempList.Add(refCreate);
				Save(tempList);
				itemsDict = null;
				itemsSorted = null;
			} else {
				reference.Deserealize(item);
			}
		}

		/// <summary>
		/// Hook for subclasses to persist the edited list; it does nothing here.
		/// </summary>
		public virtual void Save (List <IReference> list) {
			
		}
	}
}
