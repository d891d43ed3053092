/*
 * Debug categories: 19 members, numbered Animation at 0 through Saver at 18.
 */
namespace UTTools
{
	public enum DebugType
	{
		Animation,
		Controller,
		Core,
		Editor,
		Events,
		Input,
		Manager,
		Params,
		Registration,
		Setup,
		Sound,
		Singleton,
		ViewAnimation,
		ViewEvent,
		ViewState,
		Widget,
		Temp,
        Model,
        Saver
	}
}
