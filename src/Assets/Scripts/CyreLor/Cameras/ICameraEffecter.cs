namespace CyreLor
{
    /// <summary>
    /// Эффекты камеры: зум прицела.
    /// </summary>
    public interface ICameraEffecter
    {
        /// <summary>Текущий FOV зума в его пределах.</summary>
        Clamper ZoomFOV { get; }
    }
}
