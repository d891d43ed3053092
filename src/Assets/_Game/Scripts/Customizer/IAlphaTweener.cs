namespace CyreLor
{
    /// <summary>
    /// Делает объект полупрозрачным по сообщению Message.Zoom.
    /// </summary>
    public interface IAlphaTweener : ISubscriber
    {
    }
}
