using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Ресурс контейнера: префаб под своим id.
    /// </summary>
    public interface IResource
    {
        int Id { get; }

        GameObject Prefab { get; }
    }
}
