// Stand-in for UnityEngine.AudioListener: marks where the game listens from (its transform); nothing is heard headless.
namespace UnityEngine
{
    /// <summary>
    /// Has no volume or pause, unlike Unity's AudioListener.
    /// </summary>
    public sealed class AudioListener : Behaviour
    {
    }
}
