namespace CyreLor {
    /// <summary>
    /// Элемент стека: оружие в слоте (-1 — пусто).
    /// </summary>
    public class StackItem {
        public int WeaponID { get; set; }

        public StackItem(int weaponID) {
            WeaponID = weaponID;
        }
    }
}
