namespace CyreLor.UI
{
    /// <summary>
    /// Подсказка.
    /// </summary>
    public interface ITipEntity
    {
    }
}
