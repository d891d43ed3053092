namespace CyreLor
{
    /// <summary>
    /// Сервис JSON (StaticType.JsonParcer): сохраняет объекты в json-файлы набора ресурсов и читает их обратно.
    /// </summary>
    public interface IJsonParcer : IStatic, ISender
    {
    }
}
