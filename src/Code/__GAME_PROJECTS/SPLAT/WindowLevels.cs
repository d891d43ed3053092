using CyreLor.UI.TRAFFIC;
using UnityEngine;

namespace CyreLor.UI.SPLAT
{
	public class WindowLevels : WindowCollection
	{
	}

}
