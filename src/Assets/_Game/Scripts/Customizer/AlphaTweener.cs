/*
 * Fades a fixed set of renderers for the Zoom message. When the first parameter is true, each
 * renderer's material alpha is set to the serialized value (0.1 by default); when it is false, the
 * alpha goes back to 1. Null entries in the array are skipped.
 */
using UnityEngine;

namespace CyreLor
{
    public class AlphaTweener : MonoBehaviour, IAlphaTweener
    {
        [SerializeField] private Renderer[] renderers;
        [SerializeField] private float alpha = 0.1f;

        public string Description { get { return "[AlphaTweener] " + name; } set { name = value; } }
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.Zoom:
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        Renderer item = renderers[i];
                        if (item != null)
                        {
                            // Reading Renderer.material gives each renderer its own material
                            // instance, so only these renderers change and the shared material is
                            // left alone.
                            Color color = item.material.color;
                            color.a = parameters.Get<bool>(0) ? alpha : 1f;
                            item.material.color = color;
                        }
                    }
                    break;
            }
        }

        private void Start()
        {

        }
    }
}
