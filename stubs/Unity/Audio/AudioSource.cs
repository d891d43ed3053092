// Stand-in for UnityEngine.AudioSource: its inspector settings, Play/Stop/Pause that keep isPlaying for the clip's length,
// and play on awake when its object becomes active.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff = 0,
        SpatialBlend = 1,
        ReverbZoneMix = 2,
        Spread = 3
    }

    // Only carried from source to source: nothing evaluates a curve headless.
    [Serializable]
    public class AnimationCurve
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_DopplerLevel = 1f;
        [SerializeField] private float m_Spread;
        [SerializeField] private float m_MaxDistance = 500f;
        [SerializeField] private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private AnimationCurve m_CustomRolloffCurve;
        [SerializeField] private AnimationCurve m_SpatialBlendCurve;
        [SerializeField] private AnimationCurve m_ReverbZoneMixCurve;
        [SerializeField] private AnimationCurve m_SpreadCurve;

        private bool playing;
        private float startedAt;

        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float dopplerLevel { get => m_DopplerLevel; set => m_DopplerLevel = Mathf.Clamp(value, 0f, 5f); }
        public float spread { get => m_Spread; set => m_Spread = Mathf.Clamp(value, 0f, 360f); }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        // Playing from Play until Stop or Pause, until the clip's length has passed (scaled by pitch) unless it loops,
        // and only while the source is enabled on an active object: disabling it stops it, as in Unity.
        public bool isPlaying
        {
            get
            {
                if (!playing)
                    return false;
                if (!isActiveAndEnabled || m_audioClip == null)
                    return playing = false;
                if (m_Loop || m_Pitch == 0f)
                    return true;
                return playing = Time.unscaledTime < startedAt + m_audioClip.length / Mathf.Abs(m_Pitch) - 1e-5f;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = m_audioClip != null;
            startedAt = Time.unscaledTime;
        }

        public void Stop() => playing = false;

        // As in Unity: a source set to play on awake plays its clip whenever its object becomes active; any other
        // stays stopped (deactivating stopped it).
        internal void Activated()
        {
            playing = false;
            if (m_PlayOnAwake && enabled && m_audioClip != null)
                Play();
        }

        public void Pause() => playing = false;

        public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
        {
            switch (type)
            {
                case AudioSourceCurveType.CustomRolloff: return m_CustomRolloffCurve;
                case AudioSourceCurveType.SpatialBlend: return m_SpatialBlendCurve;
                case AudioSourceCurveType.ReverbZoneMix: return m_ReverbZoneMixCurve;
                default: return m_SpreadCurve;
            }
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
            switch (type)
            {
                case AudioSourceCurveType.CustomRolloff: m_CustomRolloffCurve = curve; break;
                case AudioSourceCurveType.SpatialBlend: m_SpatialBlendCurve = curve; break;
                case AudioSourceCurveType.ReverbZoneMix: m_ReverbZoneMixCurve = curve; break;
                default: m_SpreadCurve = curve; break;
            }
        }
    }
}
