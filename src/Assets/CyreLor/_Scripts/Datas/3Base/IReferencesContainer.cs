/*
 * Lookup of a config collection by ReferenceType, returned as the collection type the caller asks
 * for.
 */
namespace CyreLor {
	public interface IReferencesContainer {
		T GetRefs <T> (ReferenceType type) where T : ReferenceCollection;
	}
}
