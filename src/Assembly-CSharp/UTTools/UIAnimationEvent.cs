/*
 * UI animation events, including three custom slots followed by Cease and Actuate.
 */
namespace UTTools
{
	public enum UIAnimationEvent
	{
		Open,
		Close,
		Select,
		Deselect,
		Enable,
		Disable,
		MouseIn,
		MouseOut,
		/// <summary>
		/// MouseDown is 8 here but 9 in ViewEvent, so casting between the two enums by number
		/// shifts values.
		/// </summary>
		MouseDown,
		MouseUp,
        Click,
        Hold,
        Kill,
		Custom1,
		Custom2,
		Custom3,
        Cease,
        Actuate
	}
}
