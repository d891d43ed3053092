namespace CyreLor
{
    /// <summary>
    /// Принадлежность команде (бойца, снаряда).
    /// </summary>
    public interface ITeam
    {
        /// <summary>
        /// Settable, so an owner's team can change during play. ICollider compares it to avoid
        /// hitting its own side.
        /// </summary>
        int Team { get; set; }
    }
}
