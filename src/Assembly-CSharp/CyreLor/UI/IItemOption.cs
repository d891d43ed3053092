namespace CyreLor
{
    /// <summary>
    /// Элемент настройки в группе настроек.
    /// </summary>
    public interface IItemOption : IUIItem
    {
        /// <summary>
        /// Takes a float; IOptionEntity keeps the stored value inside a Clamper.
        /// </summary>
        void SetOptionValue(float value);
    }
}
