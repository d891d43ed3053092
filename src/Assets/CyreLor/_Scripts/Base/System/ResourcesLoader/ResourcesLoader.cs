/*
 * Scene service registered as StaticType.ResourcesLoader that answers IResourcesLoader requests by
 * passing the path straight to Unity's Resources.Load.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Ассеты из Resources.
    /// </summary>
    public class ResourcesLoader : StaticBehaviour, IResourcesLoader
    {
        public override StaticType StaticType => StaticType.ResourcesLoader;

        public T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
