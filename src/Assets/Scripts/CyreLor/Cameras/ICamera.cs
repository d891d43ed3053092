namespace CyreLor
{
    /// <summary>
    /// Камера, которую переключает ICameraSwitcher.
    /// </summary>
    public interface ICamera
    {
    }
}
