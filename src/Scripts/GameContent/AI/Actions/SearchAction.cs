namespace CyreLor.BOTS
{
    /// <summary>
    /// Через time сек. бот ищет себе цель (врага или нейтрала); найденная цель добавляет своё действие.
    /// </summary>
    public class SearchAction : AIActionBase
    {
        private readonly bool enemy;

        public SearchAction(float time, AI ai, bool enemy) : base(ai, time)
        {
            this.enemy = enemy;
        }

        public override AIAction ActionType => AIAction.Search;

        protected override bool Execute()
        {
            if (!TimeIsOut)
                return false;
            ai.Search(enemy);
            return true;
        }
    }
}
