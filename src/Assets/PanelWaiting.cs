/*
 * Shows the matchmaking waiting panel between joining a room and the battle start. It subscribes
 * to the UI and network event channels in Start, then hides itself and its countdown panel.
 * JoinRoom shows the panel, and PrepareToStartBattle shows the countdown with the received number.
 * StartBattle hides both, and PlayerJoined or ReturnMatch refreshes the player count from the
 * connector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelWaiting : MonoBehaviour, ISubscriber
    {
        [SerializeField]
        private Text count;

        [SerializeField]
        private Text timer;

        [SerializeField]
        private GameObject timerPanel;

        public string Description
        {
            get { return "[PanelWaiting] " + name; }
            set { name = value; }
        }

        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.JoinRoom:
                    Debug.LogError("ToMatchMaker: enable");
                    gameObject.SetActive(true);
                    break;

                case Message.NetMessageReceive:
                    // Network messages carry the event kind as a NetEvent parameter, and other
                    // events are ignored.
                    NetEvent netEvent = parameters.Get<NetEvent>(0);
                    switch (netEvent)
                    {
                        case NetEvent.PrepareToStartBattle:
                            Debug.LogWarning("PrepareToStartBattle: " + parameters.Get<int>(0));
                                timerPanel.SetActive(true);
                                timer.text = parameters.Get<int>(0).ToString();
                            break;

                        case NetEvent.StartBattle:
                                gameObject.SetActive(false);
                            
                            timerPanel.SetActive(false);
                            break;
                    }
                    break;

                case Message.PlayerJoined:
                case Message.ReturnMatch:
                    // The count is read from the connector when the message arrives, not from the
                    // message parameters.
                    count.text = ExtensionsBase.Instance<IConnector>(StaticType.Connector).PlayersCount.ToString();
                    break;
            }
        }

        // Use this for initialization
        void Start ()
        {
            // Subscribing in Start means the panel must start active in the scene. If it starts
            // inactive, Start does not run and it receives no messages until something else
            // activates it.
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            ExtensionsBase.AddSubscriber(StaticType.NetEventsDispatcher, this);
            gameObject.SetActive(false);
            timerPanel.SetActive(false);
            Debug.LogError("ToMatchMaker: disable", this);
        }
        
        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            ExtensionsBase.RemoveSubscriber(StaticType.NetEventsDispatcher, this);
        }

        void OnEnable()
        {
        }
    }
}
