using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Звук сервиса Sounds: клип под своим id, микшер, на котором он звучит, и Time — не чаще раза в Time секунд (0 — без ограничения).
    /// Клип берётся из поля, а если он не задан — из Resources по пути Path.
    /// </summary>
    [Serializable]
    public class SFXEffect : IResource
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private string path;
        [SerializeField]
        private SoundMixer mixer = SoundMixer.None;
        [SerializeField]
        private AudioClip clip;
        [SerializeField]
        private float time;

        public int ID => id;
        public string Path => path;
        public SoundMixer Mixer => mixer;
        public float Time => time;

        public AudioClip Clip
        {
            get
            {
                if (clip == null)
                {
                    clip = Resources.Load<AudioClip>(path);
                }
                return clip;
            }
        }

        public int Id => id;

        /// <summary>У звука нет префаба.</summary>
        public GameObject Prefab => null;
    }
}
