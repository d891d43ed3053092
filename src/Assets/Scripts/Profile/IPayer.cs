namespace CyreLor
{
    /// <summary>
    /// Тот, кто платит и получает награды: его данные по типу конфига.
    /// </summary>
    public interface IPayer
    {
        T GetDatas<T>(ReferenceType type) where T : DataCollection;

        long GetDependence(ReferenceType type, string id);
    }
}
