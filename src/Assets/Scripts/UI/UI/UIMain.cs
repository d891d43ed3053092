/*
 * Persistent singleton at the root of the UI that acts as the message hub. Reaction logs each
 * message and rebroadcasts it unchanged to every subscriber, then maps navigation messages to a
 * page, stores it in currentPage and broadcasts SetPage. It loads one UI part prefab at a time by
 * path through an Instantiator, swapping it on RequestPage in PageChanging mode or on LevelLoaded
 * in SceneLoading mode. Awake registers the instance and scales the canvas, Start loads the first
 * part, and Update moves an optional touch trail.
 */
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class UIMain : MonoBehaviour, IUI
    {
        /// <summary>
        /// PageChanging swaps parts on RequestPage; SceneLoading swaps them on LevelLoaded.
        /// </summary>
        [SerializeField] private UIInstantiateMode   mode       = UIInstantiateMode.PageChanging;
        [SerializeField] private Page                startPage  = Page.LoadingScreen;
        [SerializeField] private Page                currentPage;
        [SerializeField] private Canvas              canvas;
        [SerializeField] private string              pathToLoading = "UI/Parts/Loading";
        [SerializeField] private string              pathToBase    = "UI/Parts/Base";
        [SerializeField] private string              pathToBattle  = "UI/Parts/Battle";
        [SerializeField] private string              pathToCommon  = "UI/Parts/Common";
        [SerializeField] private CanvasScaler        canvasScaler;
        [SerializeField] private bool                portrait = true;
        [SerializeField] private Vector2             referenceResolution = new Vector2(1920, 1080);
        /// <summary>
        /// Effect id for the touch trail; -1 turns the trail off.
        /// </summary>
        [SerializeField] [EffectSelector] private int trailEffect = -1;
        [SerializeField] private Transform           root;

        /// <summary>
        /// Path of the loaded part; starts empty so the first Instantiate with a real path always
        /// proceeds.
        /// </summary>
        private string      currentPath = "";
        /// <summary>
        /// The common part is created once and is not stored in instantiator, so it is never passed
        /// to DestroyAll here.
        /// </summary>
        private bool        isCommonInstantiated;
        private RectTransform trail;

        private List<ISubscriber> subscribers;

        private Instantiator instantiator;

        public Vector2 ReferencedResolution => referenceResolution;
        public float   K                    => canvas.scaleFactor;
        
        public Transform Root        => root;
        public Page      CurrentPage => currentPage;
        public Canvas    Canvas      => canvas;

        public virtual void Reaction(Message message, params object[] parameters)
        {
            Debug.LogFormat("Message [{0}]", message.ToString().FormatString("color:magenta"));

            // Subscribers always see the raw message first, with its original parameters, before
            // any SetPage that follows from it.
            Event(message, parameters);

            switch (message)
            {
                case Message.SignIn:
                    currentPage = Page.Base;
                    Event(Message.SetPage, currentPage);
                    break;
                     case Message.ToShop:
                    currentPage = Page.Shop;
                    Event(Message.SetPage, Page.Shop);
                    break;
                case Message.ToGameMode:
                    currentPage = Page.GameMode;
                    Event(Message.SetPage, currentPage);
                    break;
                case Message.ToSettings:
                    currentPage = Page.Settings;
                    Event(Message.SetPage, currentPage);
                    break;
                case Message.ExitMenu:
                    currentPage = Page.ExitMenu;
                    Event(Message.SetPage, currentPage);
                    break;
                case Message.LevelLoaded:
                    if (mode == UIInstantiateMode.SceneLoading)
                    {
                        // The first parameter tells whether the loaded level is a battle: true
                        // loads the battle part, false the base part.
                        Instantiate(parameters.Get<bool>(0) ? pathToBattle : pathToBase);
                        currentPage = parameters.Get<bool>(0) ? Page.Battle : Page.Base;
                        // Parameters here are the page plus the original array as one nested
                        // element.
                        Event(Message.SetPage, currentPage, parameters);
                    }
                    break;
                case Message.ApplyExitWindow:
                    // Passes on the string and page taken from the parameters before switching to
                    // the confirmation page.
                    Event(Message.ApplyExitWindowData, parameters.Get<string>(0), parameters.Get<Page>(0));
                    currentPage = Page.ApplyExit;
                    Event(Message.SetPage, currentPage, parameters);
                    break;
                case Message.RequestPage:
                    // The requested page comes from the parameters, and SetPage is then sent with
                    // the original parameter array rather than the page alone.
                    currentPage = parameters.Get<Page>(0);
                    if (Application.isEditor || Debug.isDebugBuild) Debug.LogFormat("Request page [{0}]", currentPage.ToString().FormatString("color:magenta"));

                    // The cursor is shown on every page except Battle, and only when a cursor
                    // controller is registered.
                    if (StaticType.CursorController.Exists())
                        StaticType.CursorController.Instance<ICursorController>().EnableCursor(currentPage != Page.Battle);

                    Event(Message.SetPage, parameters);
                    
                    if (mode == UIInstantiateMode.PageChanging)
                    {
                        switch (currentPage)
                        {
                            case Page.Base:
                                Instantiate(pathToBase);

                                // Base also needs the common part, created on the first visit
                                // only; this break leaves just the inner switch.
                                if (isCommonInstantiated)
                                    break;

                                Instantiator.Create(gameObject, pathToCommon);
                                isCommonInstantiated = true;
                                break;
                            case Page.Battle:
                                Instantiate(pathToBattle);
                                break;
                            case Page.LoadingScreen:
                                Instantiate(pathToLoading);
                                break;
                        }
                    }

                    break;
                case Message.OptionCancel:
                case Message.OptionOk:
                    // Options return to the exit menu if it was the last page, otherwise to Base.
                    if (StaticType.GameStateHandler.Instance<IGameStateHandler>().LastPage == Page.ExitMenu)
                        currentPage = Page.ExitMenu;
                    else
                        currentPage = Page.Base;
                    Event(Message.SetPage, currentPage);
                    break;
                case Message.ApplyWindowCancel:
                    currentPage = StaticType.GameStateHandler.Instance<IGameStateHandler>().LastPage;
                    Event(Message.SetPage, currentPage);
                    break;
                case Message.ToEquipment:
                    currentPage = Page.Equipment;
                    Event(Message.SetPage, Page.Equipment);
                    break;
                case Message.ExitMenuReturn:
                    currentPage = Page.Battle;
                    Event(Message.SetPage, currentPage);
                    break;
            }
        }

        public string Description
        {
            get => $"[UIMain] {name}";
            set => name = value;
        }

        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null)
                    subscribers = new List<ISubscriber>();
                return subscribers;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Duplicates are ignored, so each subscriber receives a message once per Event.
            if (Subscribers.Contains(subscriber)) return;
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber observer)
        {
            Subscribers.Remove(observer);
        }

        /// <summary>
        /// Count is reread each pass: a subscriber added during a Reaction is reached in the same
        /// pass, while one that removes itself shifts the rest down so the next is skipped.
        /// </summary>
        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
                Subscribers[i].Reaction(type, parameters);
        }

        public StaticType StaticType => StaticType.UI;

        public void SaveInstance()
        {
            StaticContainer.Set(this.StaticType, this); 
        }

        public void DeleteInstance()
        {
            StaticContainer.Set(this.StaticType, null); 
        }

        public bool IsEmpty => false;

        /// <summary>
        /// A second UIMain destroys its own GameObject when another instance is already registered;
        /// the first is kept and its hierarchy root survives scene loads.
        /// </summary>
        private void Awake()
        {
            //Singleton
            if(StaticType.UI.Exists() && (Object)StaticType.UI.Instance() != this)
                Destroy(gameObject);
            else
            {
                SaveInstance();
                DontDestroyOnLoad(transform.root);
            }

            if (canvasScaler != null)
            {
                // With constant pixel size the reference resolution is scaled to the screen:
                // portrait matches height, landscape width, so a 2160 pixel tall portrait screen
                // over 1080 gives 2.
                if (canvasScaler.uiScaleMode == CanvasScaler.ScaleMode.ConstantPixelSize)
                    canvasScaler.scaleFactor = portrait
                        ? Screen.height / referenceResolution.y
                        : Screen.width / referenceResolution.x;
            }
        }

        private void Start()
        {
            StaticType.SceneManager.AddSubscriber(this);
            
            // Starts on the loading part; if no loading path is set, it goes straight to the
            // battle or base part depending on whether the scene manager is in battle.
            Instantiate(pathToLoading.IsNullOrEmpty() ? (StaticType.SceneManager.Instance<ISceneManager>().InBattle ? pathToBattle : pathToBase) : pathToLoading);

            if (trailEffect != -1)
            {
                // The trail is spawned once under root at unit scale and stays hidden until a
                // touch or click is held.
                trail = (RectTransform)StaticType.Effects.Instance<IEffects>().Play(trailEffect, root.position, Quaternion.identity);
                trail.SetParent(root);
                trail.localScale = Vector3.one;
                trail.gameObject.SetActive(false);
            }
        }

        private void Instantiate(string path)
        {
            if (Application.isEditor || Debug.isDebugBuild) Debug.Log(name + " Instantiate: " + path);
            // Requests for the part already loaded are ignored, so repeated RequestPage messages
            // for one page do not rebuild it.
            if (currentPath == path) return;
            currentPath = path;

            if (instantiator != null)
                instantiator.DestroyAll();

            instantiator = Instantiator.Create(gameObject, path);

            instantiator.AddSubscriber(this);
        }

        private void Update()
        {
            if(trail == null) return;
            
            bool hasTouch = false;
            Vector3 touchPosition = Vector3.zero;

            // The editor follows the held left mouse button, a device its first touch.
            if (Application.isEditor)
            {
                // Применить в редакторе
                if (Input.GetMouseButton(0))
                {
                    touchPosition = Input.mousePosition;
                    hasTouch = true;
                }
                else
                    hasTouch = false;
            }
            else
            {
                //Применить к устройству
                if (Input.touchCount > 0)
                {
                    touchPosition = Input.GetTouch(0).position;
                    hasTouch = true;
                }
                else
                    hasTouch = false;
            }

            if (hasTouch)
            {
                if (!trail.gameObject.activeSelf) trail.gameObject.SetActive(true);
                trail.anchoredPosition = touchPosition.ToUI();
            }
            else
            {
                if (trail.gameObject.activeSelf)  trail.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the registered instance clears the registration, so destroying a duplicate leaves
        /// the live singleton in place.
        /// </summary>
        private void OnDestroy()
        {
            //Check the first UIMain delete for singleton
            if (!StaticContainer.Get(this.StaticType).Equals(this))
                return;

            DeleteInstance();
        }
    }
}
