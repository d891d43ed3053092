namespace CyreLor
{
    /// <summary>
    /// Часть тела (машины), в которую пришёлся удар; совпадает с именем коллайдера.
    /// </summary>
    public enum ColliderType
    {
        Body,
        Head,
        Hand,
        Foot,
        Front,
        Rear,
        Left,
        Right
    }
}
