namespace CyreLor
{
    /// <summary>
    /// Карта (сцена), которую можно загрузить.
    /// </summary>
    public interface IMapEntity
    {
        int ID { get; }

        string Path { get; }

        bool IsBattle { get; }

        MapType MapType { get; }

        bool IsAvailable { get; }
    }
}
