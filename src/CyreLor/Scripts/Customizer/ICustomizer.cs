namespace CyreLor
{
    /// <summary>
    /// Настройщик вида юнита: меняет внешность по сообщениям (например, Message.SetTeam).
    /// </summary>
    public interface ICustomizer : ISubscriber
    {
    }
}
