namespace CyreLor
{
    /// <summary>
    /// Причина уничтожения (в Message.Destroy).
    /// </summary>
    public enum DestroyType
    {
        HPSystem
    }
}
