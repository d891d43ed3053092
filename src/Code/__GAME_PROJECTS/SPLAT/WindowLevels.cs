/*
 * Level list window that refreshes all its items through UpdateAll each time it is shown.
 */
using CyreLor.UI.TRAFFIC;
using UnityEngine;

namespace CyreLor.UI.SPLAT
{
	public class WindowLevels : WindowCollection
	{
		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			UpdateAll();
		}
	}

}
