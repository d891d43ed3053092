/*
 * Base UI window that subscribes to the global UI sender in Awake and unsubscribes in OnDestroy.
 * It shows itself when a SetPage message names one of its pages and hides on any other SetPage.
 * Close goes back to a remembered page by sending RequestPage to UI. Subclasses hook into
 * Initialize, AfterShow and AfterHide, and Show calls the hooks only when visibility really
 * changes. The window also passes its own Event messages to its subscribers and runs timed
 * callbacks from Update while its object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.UI
{
    /// <summary>
    /// Окно интерфейса: показывается, когда UI присылает Message.SetPage с одной из его страниц, и скрывается на других.
    /// Свои сообщения (Event) отправляет подписчикам (Instantiator своей части UI передаёт их в UI).
    /// </summary>
    public class Window : UIBase, ISubscriber
    {
        [SerializeField] protected List<Page> pages = new List<Page>();
        [SerializeField] protected Page pageOnClose;
        [SerializeField] protected Page defaultPageOnClose = Page.Base;
        [SerializeField] protected bool onScreen;

        private readonly List<ISubscriber> subscribers = new List<ISubscriber>();
        private readonly List<KeyValuePair<float, System.Action>> delayedActions = new List<KeyValuePair<float, System.Action>>();

        protected override void Awake()
        {
            base.Awake();

            StaticType.UI.AddSubscriber(this);

            Initialize();
        }

        protected virtual void Start()
        {
            gameObject.SetActive(onScreen);
        }

        /// <summary>
        /// Выполняет отложенные действия (DelayedAction), чьё время пришло.
        /// </summary>
        protected void Update()
        {
            for (int i = 0; i < delayedActions.Count; i++)
            {
                // An entry runs once Time.time reaches its due time. The index steps back after
                // RemoveAt so the next entry is not skipped. The entry is removed before its
                // action is called, so an action that queues a new one cannot run itself again.
                if (delayedActions[i].Key > Time.time) continue;

                var action = delayedActions[i].Value;
                delayedActions.RemoveAt(i--);
                action();
            }
        }

        /// <summary>
        /// Выполнить action через delay секунд (пока окно активно).
        /// </summary>
        protected void DelayedAction(float delay, System.Action action)
        {
            delayedActions.Add(new KeyValuePair<float, System.Action>(Time.time + delay, action));
        }

        protected virtual void OnDestroy()
        {
            StaticType.UI.RemoveSubscriber(this);
        }

        protected virtual void Initialize()
        {
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message != Message.SetPage) return;

            bool show = pages.Contains(parameters.Get<Page>(0));
            if (show)
            {
                // Вторая страница в параметрах - куда вернуться при закрытии
                Page fromPage = parameters.Get<Page>(1);
                // Example: SetPage(Shop, Base) records Base as the return page, while
                // SetPage(Shop, None) falls back to defaultPageOnClose.
                pageOnClose = fromPage != Page.None ? fromPage : defaultPageOnClose;
            }

            Show(show, parameters);
        }

        public virtual void Show(bool show = true, params object[] parameters)
        {
            // The old state is compared before it is overwritten, so repeated show or hide calls
            // still set the active state but skip AfterShow and AfterHide.
            bool changed = onScreen != show;
            onScreen = show;
            gameObject.SetActive(show);

            if (!changed) return;

            if (show)
                AfterShow(parameters);
            else
                AfterHide(parameters);
        }

        protected virtual void AfterShow(params object[] parameters)
        {
        }

        protected virtual void AfterHide(params object[] parameters)
        {
        }

        /// <summary>
        /// Возвращает UI на pageOnClose (или defaultPageOnClose); timeout > 0 - закрыть через timeout секунд.
        /// </summary>
        public virtual void Close(float timeout = -1)
        {
            if (timeout > 0)
            {
                // Unity does not start coroutines on an inactive object, so a delayed close needs
                // the window to be shown. After the wait, the routine calls Close again with no
                // timeout.
                StartCoroutine(CloseRoutine(timeout));
                return;
            }

            // pageOnClose comes from the last SetPage that showed this window, and a value of None
            // falls back to the default page.
            StaticType.UI.Reaction(Message.RequestPage, pageOnClose != Page.None ? pageOnClose : defaultPageOnClose);
        }

        private IEnumerator CloseRoutine(float timeout)
        {
            yield return new WaitForSeconds(timeout);
            Close();
        }

        /// <summary>
        /// Первый int среди параметров страницы.
        /// </summary>
        protected int Int(object[] parameters)
        {
            return parameters.Int();
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscribers.Contains(subscriber)) return;
            subscribers.Add(subscriber);
        }

        protected void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
                subscribers[i].Reaction(message, parameters);
        }
    }
}
