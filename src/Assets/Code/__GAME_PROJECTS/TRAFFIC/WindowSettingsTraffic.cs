/*
 * Traffic settings window that adds nothing to the base Window.
 */
using UnityEngine;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowSettingsTraffic : Window
	{

	}
}
