namespace CyreLor
{
    /// <summary>
    /// Участник боя (место в таблице - IGameManager.GetPosition).
    /// </summary>
    public interface IPlayer
    {
    }
}
