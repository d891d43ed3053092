namespace CyreLor
{
    /// <summary>
    /// Сервис, доступный через StaticContainer по своему StaticType.
    /// </summary>
    public interface IStatic : ISubscriber
    {
    }
}
