namespace CyreLor
{
    /// <summary>
    /// Сведения о сборке и устройстве: версия, платформа, средний FPS за замер.
    /// </summary>
    public interface IDevelopmentInfo
    {
        string Version { get; }

        string Platform { get; }

        float AvgFPS { get; }

        /// <summary>
        /// AvgFPS covers the span between StartAVG and the matching EndAVG.
        /// </summary>
        void StartAVG();

        void EndAVG();
    }
}
