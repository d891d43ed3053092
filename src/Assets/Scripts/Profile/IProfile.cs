namespace CyreLor
{
    /// <summary>
    /// Профиль игрока шутера.
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// Количество слотов стека оружия.
        /// </summary>
        int Slots { get; }
    }
}
