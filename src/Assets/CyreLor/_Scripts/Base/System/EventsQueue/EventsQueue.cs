/*
 * Keeps service requests in first-in, first-out order and releases at most one per frame. A
 * request is released only while the UI's last reported page is in basePages. The queue subscribes
 * to UI to follow SetPage, can drop duplicate requests, and can purge requests aimed at a page.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Очередь запросов к сервисам (обычно страниц к UI): по одному, когда UI на основной странице,
    /// то есть после закрытия показанного окна.
    /// </summary>
    public class EventsQueue : StaticBehaviour, IEventsQueue
    {
        private class Request
        {
            public StaticType Type;
            public Message Message;
            public object[] Parameters;

            public bool Same(Request other)
            {
                // SequenceEqual compares the parameters in order with Equals, so boxed enums and
                // strings match by value and other objects by reference.
                return Type == other.Type && Message == other.Message && Parameters.SequenceEqual(other.Parameters);
            }
        }

        [SerializeField] private List<Page> basePages = new List<Page> { Page.Base, Page.Main };

        private readonly List<Request> queue = new List<Request>();
        /// <summary>
        /// Stays None until the first SetPage arrives, so nothing is released before then unless
        /// None is listed in basePages.
        /// </summary>
        private Page currentPage = Page.None;

        public override StaticType StaticType => StaticType.EventsQueue;

        public void AddToQueue(StaticType type, Message message, bool single, params object[] parameters)
        {
            // Null parameters become an empty array so Same and RemoveFromQueue can read them.
            var request = new Request { Type = type, Message = message, Parameters = parameters ?? new object[0] };
            // The duplicate check covers only requests still waiting, not ones already sent.
            if (single && queue.Any(request.Same))
                return;
            queue.Add(request);
        }

        public void RemoveFromQueue(Page page)
        {
            // Only requests whose first parameter is that Page are removed; requests with other or
            // no parameters stay.
            queue.RemoveAll(request => request.Parameters.Length > 0 && request.Parameters[0] is Page requested && requested == page);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.SetPage && parameters.Length > 0 && parameters[0] is Page page)
                currentPage = page;
        }

        private void Start()
        {
            StaticType.UI.AddSubscriber(this);
        }

        // Отправка в кадре, а не внутри рассылки SetPage: остальные подписчики UI сначала получают текущую страницу.
        private void Update()
        {
            // Sending one request per frame lets the UI report a new page before the next request
            // is considered.
            if (queue.Count == 0 || !basePages.Contains(currentPage))
                return;
            var request = queue[0];
            // The request is removed before it is sent, so a target that adds to the queue during
            // Reaction works on a list that no longer holds it.
            queue.RemoveAt(0);
            request.Type.Reaction(request.Message, request.Parameters);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.UI.RemoveSubscriber(this);
        }
    }
}
