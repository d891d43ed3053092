namespace CyreLor
{
    /// <summary>
    /// Пути на сцене (StaticType.Ways).
    /// </summary>
    public interface IWays : IStatic
    {
        Way GetRandom();

        Way GetByIndex(int index);
    }
}
