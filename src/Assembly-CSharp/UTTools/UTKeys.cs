/*
 * Key groups. Any is 0 and is the default value.
 */
namespace UTTools
{
	using UnityEngine;

	public enum UTKeys
	{
		Any,
		Esc,
		Center,
		Up,
		Down,
		Left,
		Right
	}
}
