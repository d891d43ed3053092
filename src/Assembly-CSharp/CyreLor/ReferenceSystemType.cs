namespace CyreLor
{
    /// <summary>
    /// Тип служебного конфига (записывается в "type" вместо ReferenceType).
    /// </summary>
    public enum ReferenceSystemType
    {
        /// <summary>
        /// Requirement is zero, the only member and the default.
        /// </summary>
        Requirement
    }
}
