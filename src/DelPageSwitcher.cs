/*
 * Window that shows itself when the UI hub reports Base as the page, read at parameter 0 of SignIn
 * or SetPage, and hides on ToGameMode or ToBattle.
 */
namespace CyreLor.UI
{
    public class DelPageSwitcher : Window
    {
        public string Description
        {
            get => "[DelPageSwitcher] " + name;
            set => name = value;
        }
     
        public override void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.SignIn:
                case Message.SetPage:
                    if(parameters.Get<Page>(0) != Page.Base)
                        break;
                    Show();
                    break;
                case Message.ToGameMode:
                case Message.ToBattle:
                    Show(false);
                    break;
            }
        }
        
        protected override void Start()
        {
            base.Start();
            
            // Links both ways with the UI hub: the hub receives this window's events and this
            // window receives the hub's; only the second link is undone in OnDestroy.
            AddSubscriber(StaticType.UI.Instance());
            StaticType.UI.AddSubscriber(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            StaticType.UI.RemoveSubscriber(this);
        }
    }
}
