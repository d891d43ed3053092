/*
 * Changes the texture for the SetTeam message. The first parameter is an index into textures, and
 * that texture becomes the main texture of every non-null renderer. The index must be within the
 * textures array. Reading Renderer.material gives each renderer its own material instance.
 */
using UnityEngine;

namespace CyreLor
{
    public class DiffuseChanger : MonoBehaviour, ICustomizer
    {
        [SerializeField] private Renderer[] renderers;
        [SerializeField] private Texture[] textures;

        public string Description { get { return "[DiffuseChanger] " + name; } set { name = value; } }
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.SetTeam:
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        Renderer item = renderers[i];
                        if (item != null)
                        {
                            item.material.mainTexture = textures[parameters.Get<int>(0)];
                        }
                    }
                    break;
            }
        }
    }
}
