/*
 * Traffic revive window with no behavior beyond the base Window.
 */
using UnityEngine;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowReviveTraffic : Window
	{
		
	}

}
