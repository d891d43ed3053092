/*
 * Scene service registered as StaticType.ReferencesContainer that holds four inspector-assigned
 * config collections and hands one out by ReferenceType.
 */
using UnityEngine;



namespace CyreLor {
	/// <summary>
	/// Конфиги игры: ресурсы, длинные, логические и строковые значения; игры добавляют свои коллекции.
	/// </summary>
	public class ReferencesContainerBase : StaticBehaviour, IReferencesContainer {
		[SerializeField]
		private ReferenceResources resources;

		[SerializeField]
		private ReferenceLongs longs;

		[SerializeField]
		private ReferenceBools bools;

		[SerializeField]
		private ReferenceStrings strings;

		public override StaticType StaticType {
			get { return StaticType.ReferencesContainer; }
		}

		/// <summary>
		/// Virtual so subclasses can answer more types. It returns null for any other type, and
		/// also when T does not match the stored collection, because the as cast yields null.
		/// </summary>
		public virtual T GetRefs <T> (ReferenceType type) where T : ReferenceCollection {
			switch (type) {
				case ReferenceType.Resources: return resources as T;
				case ReferenceType.Longs: return longs as T;
				case ReferenceType.Bools: return bools as T;
				case ReferenceType.Strings: return strings as T;
			}
			return null;
		}
	}
}
