using UnityEngine;

namespace UTTools
{
	/// <summary>
	/// Отладочный лог с типом сообщения.
	/// </summary>
	public static class UTDebug
	{
		public static void Log(DebugType type, string format, params object[] args)
		{
			Debug.LogFormat("[" + type + "] " + format, args);
		}
	}
}
