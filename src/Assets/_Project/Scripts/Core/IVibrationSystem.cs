namespace CyreLor {
    /// <summary>
    /// Вибрация устройства (если включена в настройках).
    /// </summary>
    public interface IVibrationSystem {
        void Vibrate(long milliseconds);
    }
}
