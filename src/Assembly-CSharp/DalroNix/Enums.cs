/*
 * JSON value kinds and a float width choice. Object and Double are each 0, the defaults.
 */
namespace DalroNix
{
	public enum JObjectKind { Object, Array, String, Number, Boolean, Null }

	public enum FloatSize { Double, Single }
}
