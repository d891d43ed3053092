namespace CyreLor
{
    /// <summary>
    /// Сервис кейсов (StaticType.CaseGenerator): выдаёт новый кейс с юнитом.
    /// </summary>
    public interface ICaseGenerator
    {
        /// <summary>
        /// Returns nothing; the generated case is not handed back to the caller.
        /// </summary>
        void Generate();
    }
}
