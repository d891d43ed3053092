/*
 * Three view levels: Root 0, Window 1 and Item 2.
 */
namespace UTTools
{
	public enum ViewType
	{
		Root,
		Window,
		Item
	}
}
