namespace CyreLor.BOTS
{
    /// <summary>
    /// Действие бота: выполняется каждый кадр (Process), пока не закончится; по окончании бот убирает его из очереди.
    /// </summary>
    public abstract class AIActionBase
    {
        protected readonly AI ai;
        /// <summary>Оставшееся время действия, сек; меньше нуля с самого начала - без ограничения.</summary>
        protected float time;
        private readonly bool timed;

        protected AIActionBase(AI ai, float time)
        {
            this.ai = ai;
            this.time = time;
            timed = time >= 0;
        }

        public abstract AIAction ActionType { get; }

        public bool Ended { get; private set; }

        protected bool TimeIsOut => timed && time <= 0;

        public void Process()
        {
            if (Ended)
                return;
            if (timed)
                time -= UnityEngine.Time.deltaTime;
            if (Execute())
            {
                Ended = true;
                ai.EndAction(this);
            }
        }

        /// <returns>true, когда действие закончено</returns>
        protected abstract bool Execute();
    }
}
