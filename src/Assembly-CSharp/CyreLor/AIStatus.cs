namespace CyreLor
{
    public enum AIStatus
    {
        Aggression,
        Calmness
    }
}
