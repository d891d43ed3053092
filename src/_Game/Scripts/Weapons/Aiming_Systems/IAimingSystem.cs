namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Система наведения оружия (ручная или автоматическая); сообщает подписчикам выбранную цель.
    /// </summary>
    public interface IAimingSystem
    {
    }
}
