/*
 * Window identifiers with explicit jumps, leaving 11, 16 to 29 and 31 to 39 without names.
 */
namespace UTTools
{
	public enum UIWindow
	{
		None,
		Menu,
		Background,
		MessageBox,
		Player,
		Map,
		ModuleResult,
		Training,
		TopPanel,
		ModuleLetters,
		Welcome,
		GatesFrom = 12,
		InfoList,
		Fundo,
		Blur,
		InputNumbers = 30,
		/// <summary>
		/// This GM block runs from 40 to GMSoundChain at 48, one member shorter than UIItem's
		/// block.
		/// </summary>
		GMArithmetic = 40,
		GMTapTile,
		GMMemo,
		GMThimblerig,
		GMRhythmDrum,
		GMShapeFigure,
		GMColorChainBW,
		GMFlyingNumbers,
		GMSoundChain
	}
}
