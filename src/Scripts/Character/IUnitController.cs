using CyreLor.BOTS;

namespace CyreLor
{
    /// <summary>
    /// Управление персонажем (игроком или ботом).
    /// </summary>
    public interface IUnitController : ISubscriber
    {
        IAI AI { get; set; }

        bool IsMine { get; }

        int Team { get; }

        float Speed { set; }

        SettingsContainer SettingsContainer { get; }
    }
}
