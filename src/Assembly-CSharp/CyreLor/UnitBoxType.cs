namespace CyreLor
{
    public enum UnitBoxType
    {
        Usual,
        Shop,
        Gold
    }
}
