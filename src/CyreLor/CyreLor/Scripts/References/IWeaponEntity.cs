namespace CyreLor {
    /// <summary>
    /// Оружие, которое можно выдать игроку (боту) по его id.
    /// </summary>
    public interface IWeaponEntity {
        string Id { get; }
    }
}
