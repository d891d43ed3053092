namespace CyreLor
{
    /// <summary>
    /// Курсор мыши.
    /// </summary>
    public interface ICursorController
    {
        /// <summary>
        /// One method covers both directions; pass false to turn the cursor off.
        /// </summary>
        void EnableCursor(bool enable);
    }
}
