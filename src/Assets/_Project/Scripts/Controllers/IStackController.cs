namespace CyreLor {
    /// <summary>
    /// Стек оружия игрока (слоты основного оружия).
    /// </summary>
    public interface IStackController : IStatic, ISender {
    }
}
