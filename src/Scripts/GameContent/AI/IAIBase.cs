namespace CyreLor.BOTS
{
    /// <summary>
    /// Мозг бота, которым управляет PController.
    /// </summary>
    public interface IAI
    {
        bool Main { get; }

        void Update();
    }
}
