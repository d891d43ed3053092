/*
 * Tween modes. Yoyo is an alias of PingPong, so both are 0 and can't be told apart.
 */
namespace CyreLor
{
    public enum TweenMode
    {
        PingPong,
        OneWay,
        Yoyo = PingPong
    }
}
