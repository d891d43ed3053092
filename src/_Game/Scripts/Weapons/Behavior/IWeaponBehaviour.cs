namespace CyreLor
{
    /// <summary>
    /// Оружие в руках игрока: слушает ввод и UI, стреляет от имени PerformerId.
    /// </summary>
    public interface IWeaponBehaviour : ISubscriber
    {
        /// <summary>
        /// Settable, so later shots are credited to whatever id it holds at that time.
        /// </summary>
        int PerformerId { get; set; }
    }
}
