/*
 * Singleton categories. None is 0, and Singleton through Sound are 1 to 6.
 */
namespace UTTools
{
	public enum SingletonType
	{
		None,
		Singleton,
		Localization,
		Player,
		Pedia,
		UI,
		Sound
	}
}
