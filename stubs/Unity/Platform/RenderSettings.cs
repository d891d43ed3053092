// Stand-in for UnityEngine.RenderSettings: the scene's fog colour is kept; nothing is rendered.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
