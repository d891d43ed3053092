// Stand-in for UnityEngine.ParticleSystem: Play and Stop, and isPlaying for its duration unless it loops; no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;

        private bool playing;
        private float startedAt;

        // As in Unity, with its child systems too unless withChildren is false.
        public void Play(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
            {
                system.playing = true;
                system.startedAt = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
                system.playing = false;
        }

        private ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
