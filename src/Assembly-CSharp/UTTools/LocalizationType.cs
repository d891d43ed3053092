/*
 * Localization scopes. None is 0 and UI is 1.
 */
namespace UTTools
{
	public enum LocalizationType
	{
		None,
		UI
	}
}
