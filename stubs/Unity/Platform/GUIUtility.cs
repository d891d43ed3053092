// Stand-in for UnityEngine.GUIUtility: the system clipboard is a string kept in the process.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
