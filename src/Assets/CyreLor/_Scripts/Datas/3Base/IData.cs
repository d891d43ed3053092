/*
 * Empty interface; it declares no members for implementers to supply.
 */
namespace CyreLor {
	public interface IData {
	}
}
