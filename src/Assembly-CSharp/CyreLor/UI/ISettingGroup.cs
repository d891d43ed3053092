namespace CyreLor
{
    /// <summary>
    /// Группа настроек (вкладка окна настроек); шлёт себя с Message.SettingsGroupClick.
    /// </summary>
    public interface ISettingGroup
    {
    }
}
