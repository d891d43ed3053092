namespace CyreLor
{
    public enum TweenMode
    {
        PingPong,
        OneWay
    }
}
