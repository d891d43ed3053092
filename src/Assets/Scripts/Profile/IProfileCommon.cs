namespace CyreLor
{
    /// <summary>
    /// Общий профиль игрока.
    /// </summary>
    public interface IProfileCommon : IPayer, ISender
    {
    }
}
