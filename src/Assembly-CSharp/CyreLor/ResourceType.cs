namespace CyreLor
{
    /// <summary>
    /// Вид ресурса цены; деньги лежат в ReferenceType.Resources.
    /// </summary>
    public enum ResourceType
    {
        Money = (int)ReferenceType.Resources
    }
}
