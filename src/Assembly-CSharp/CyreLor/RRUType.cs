namespace CyreLor
{
    /// <summary>
    /// Вид награды ReferenceRewardUniversal: прибавить amount или умножить имеющееся.
    /// </summary>
    public enum RRUType
    {
        /// <summary>
        /// Addition is zero and the default; Multiplication is one.
        /// </summary>
        Addition,
        Multiplication
    }
}
