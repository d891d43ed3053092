namespace CyreLor
{
    /// <summary>
    /// Переключатель камер (StaticType.CameraSwitcher): камеры регистрируются в нём сами.
    /// </summary>
    public interface ICameraSwitcher
    {
        /// <summary>
        /// Cameras add themselves, and a camera leaving play should call RemoveCamera.
        /// </summary>
        void AddCamera(ICamera camera);

        void RemoveCamera(ICamera camera);
    }
}
