// Stand-in for Unity's art and text assets: blank placeholders that Resources hands out for missing art.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Mesh : Object
    {
    }

    public class PhysicMaterial : Object
    {
    }

    public class AudioClip : Object
    {
        // A placeholder clip lasts one second, so that waiting for a clip's end still takes time.
        public float length => 1f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text ?? "";
        }

        public string text { get; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; } = new AudioMixer { name = "Mixer" };
    }
}
