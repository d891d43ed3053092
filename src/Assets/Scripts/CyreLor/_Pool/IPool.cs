namespace CyreLor
{
    /// <summary>
    /// Пул объектов (StaticType.Pool) по ключу type.
    /// </summary>
    public interface IPool
    {
        /// <summary>Объект из пула или новая копия prefab.</summary>
        T Get<T>(string type, T prefab) where T : UnityEngine.Object;

        /// <summary>Объект из пула или новая копия префаба по пути prefab.</summary>
        T Get<T>(string type, string prefab) where T : UnityEngine.Object;

        void PutIntoPool<T>(string type, T obj) where T : UnityEngine.Object;
    }
}
