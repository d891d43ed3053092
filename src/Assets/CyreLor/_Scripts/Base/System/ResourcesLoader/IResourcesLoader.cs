using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Загрузка ассетов по пути.
    /// </summary>
    public interface IResourcesLoader
    {
        T Load<T>(string path) where T : Object;
    }
}
