/*
 * Declares a Window subclass with no members of its own, so all of its behaviour comes from the
 * base Window.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowZShadow : Window
    {

	}
}
