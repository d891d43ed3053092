/*
 * Subclass of ItemPriceView with no added members, so it behaves the same.
 */
#region usings

using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemPriceViewMergeGames : ItemPriceView
	{
	}

}
