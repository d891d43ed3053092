namespace CyreLor
{
    /// <summary>
    /// Цель для систем наведения внутри юнита; Send — сообщить о себе (юнит погиб).
    /// </summary>
    public interface IAimingTarget
    {
        void Send();
    }
}
