namespace CyreLor
{
    /// <summary>
    /// Ведущий боя: следит за системами здоровья бойцов (подписан на их события).
    /// </summary>
    public interface IMaster
    {
        /// <summary>Убрать систему здоровья уничтоженного бойца.</summary>
        void RemoveHPSystem(IHitPointsSystem hpSystem);
    }
}
