/*
 * UI item kinds in three numbered blocks: None through TextBox at 0 to 3, a block from 10, and
 * GM-prefixed items from 40.
 */
namespace UTTools
{
	public enum UIItem
	{
		None,
		Link,
		Button,
		TextBox,

		/// <summary>
		/// Setting 10 explicitly leaves 4 to 9 unnamed. This block runs up to ModuleMode at 28.
		/// </summary>
		BgrSquare = 10,
		ItemMenu,
		Player,
		Fundo,
		Map,
		ItemInput,
		Result,
		ModuleName,
		Indicator,
		ModuleLetter,
		ModuleInfo,
		PixelItem,
		ModuleGraph,
		ModulePrepare,
		ModuleHighlight,
		PrepareSquare,
		BgrBgr,
		Tab,
		ModuleMode,

		/// <summary>
		/// This block runs from 40 to GMSoundChain at 49. Its names match UIWindow's GM members at
		/// the same numbers only for 41 to 44.
		/// </summary>
		GMMathSimple = 40,
		GMTapTile,
		GMMemo,
		GMThimblerig,
		GMRhythmDrum,
		GMColorChain,
		GMColorChainButton,
		GMColorChainPlayer,
		GMFlyingNumbers,
		GMSoundChain
	}
}
