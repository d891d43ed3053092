/*
 * Base for prefab containers. Subclasses supply the resources, which are indexed by Id on first
 * use. Instantiate spawns a copy under the given parent or, failing that, the container transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Контейнер ресурсов по id: создаёт копию префаба ресурса.
    /// </summary>
    public abstract class ResourcesContainer : MonoBehaviourBase
    {
        /// <summary>Родитель созданных объектов, когда другой не задан.</summary>
        protected Transform container;

        /// <summary>
        /// Built once on first access; resources that GetResources returns later are not seen.
        /// </summary>
        private Dictionary<int, IResource> resourcesById;

        protected abstract IResource[] GetResources();

        protected Dictionary<int, IResource> ResourcesById
        {
            get
            {
                if (resourcesById == null)
                {
                    resourcesById = new Dictionary<int, IResource>();

                    foreach (var resource in GetResources())
                    {
                        // With duplicate ids the first resource wins and later ones are skipped.
                        if (!resourcesById.ContainsKey(resource.Id))
                            resourcesById.Add(resource.Id, resource);
                    }
                }

                return resourcesById;
            }
        }

        /// <summary>Копия префаба ресурса id; null, если такого ресурса нет.</summary>
        protected GameObject Instantiate(int id, Vector3 position, Quaternion rotation, Transform parent)
        {
            // An unknown id or a resource without a prefab gives null instead of throwing.
            if (!ResourcesById.TryGetValue(id, out var resource) || resource.Prefab == null)
                return null;

            // Unity's own Instantiate overload is called here; if both parent and container are
            // null, the copy goes to the scene root.
            return Instantiate(resource.Prefab, position, rotation, parent != null ? parent : container);
        }
    }
}
