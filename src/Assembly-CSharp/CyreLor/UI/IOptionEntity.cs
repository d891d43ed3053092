namespace CyreLor
{
    /// <summary>
    /// Значение одной настройки: её группа, тип, значение в пределах и признак изменения.
    /// </summary>
    public interface IOptionEntity
    {
        OptionsGroupType GroupType { get; }

        OptionType Type { get; }

        /// <summary>
        /// A Clamper keeps the value within its limits, rather than holding a bare number.
        /// </summary>
        Clamper Value { get; }

        bool IsChanged { get; set; }
    }
}
