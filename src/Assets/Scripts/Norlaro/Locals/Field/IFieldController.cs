namespace CyreLor.CRAFT
{
    /// <summary>
    /// Поле из кубов.
    /// </summary>
    public interface IFieldController
    {
    }
}
