namespace CyreLor
{
    /// <summary>
    /// Сервис музыки (StaticType.Music).
    /// </summary>
    public interface IMusic : IStatic
    {
    }
}
