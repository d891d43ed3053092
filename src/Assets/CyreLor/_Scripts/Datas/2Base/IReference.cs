/*
 * Config record: id, sort order, type and draw flag, converted to and from a string-keyed
 * dictionary.
 */
using System.Collections.Generic;



namespace CyreLor {
	public interface IReference {
		string Id { get; }

		long Order { get; }

		ReferenceType Type { get; }

		bool Draw { get; }

		Dictionary <string, object> Serialize ();

		void Deserealize (Dictionary <string, object> dictionary);
	}
}
