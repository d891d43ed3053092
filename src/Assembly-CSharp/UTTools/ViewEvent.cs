/*
 * View events, numbered Open 0 through Kill 13, with MouseHover at 8.
 */
namespace UTTools
{
	public enum ViewEvent
	{
		Open,
		Close,
		Select,
		Deselect,
		Enable,
		Disable,
		MouseIn,
		MouseOut,
        MouseHover,
        MouseDown,
		MouseUp,
        Click,
        Hold,
        Kill
	}
}
