namespace CyreLor
{
    /// <summary>
    /// Владелец коллайдеров (юнит), которого находит ICollidersContainer.
    /// </summary>
    public interface ICollider
    {
        /// <summary>Команда владельца (чтобы не бить своих).</summary>
        ITeam TeamController { get; }
    }
}
