/*
 * Tracks how far this object travels and periodically reports the gain to its subscribers,
 * starting with the statistics singleton added in Start. Update adds each frame's displacement to
 * a running path total. A coroutine compares that total across fixed intervals and raises a
 * StatisticUpdate message when the growth exceeds 0.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class DistanceCalculator : MonoBehaviour, ISender
    {
        [SerializeField]
        private float timer = 1f;

        private Vector3 lastPosition = Vector3.zero;
        /// <summary>
        /// The running path total is stored squared, and Distance recovers it by taking the square
        /// root on every read.
        /// </summary>
        private float distanceSqr;

        /// <summary>
        /// Cached in Start and read by Update, so it relies on Unity calling Start before the first
        /// Update.
        /// </summary>
        private Transform transform;
        private float Distance
        {
            get
            {
                return Mathf.Sqrt(distanceSqr);
            }
        }
        private List<ISubscriber> subscribers = new List<ISubscriber>();

        public string Description
        {
            get
            {
                return "[DistanceCalculator] " + name;
            }
            set
            {
                name = value;
            }
        }

        public List<ISubscriber> Subscribers
        {
            get
            {
                return subscribers;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                return;
            }

            // Duplicates are ignored so a subscriber never receives the same message twice.
            if (subscribers.Contains(subscriber))
            {
                return;
            }

            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber observer)
        {
            subscribers.Remove(observer);
        }

        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        private void Start()
        {
            transform = GetComponent<Transform>();
            AddSubscriber(StaticType.Statistics.Instance());

            lastPosition = transform.position;

            StartCoroutine(Send(timer));
        }

        private void Update()
        {
            Vector3 currentPosition = transform.position;
            Vector3 diff = currentPosition - lastPosition;
            lastPosition = currentPosition;
            // Adds this frame's step to the running total. Example: a total of 3 and a step of 4
            // give a distanceSqr of 49, so Distance reads 7.
            distanceSqr = Mathf.Pow(Distance + diff.magnitude, 2f);
        }

        private IEnumerator Send(float t)
        {
            while (true)
            {
                var lastDistance = Distance;
                yield return new WaitForSeconds(t);
                var diff = Distance - lastDistance;
                // A gain of 0.1 or less is not reported and is not carried over, because the next
                // interval starts from the new total.
                if (diff > 0.1f)
                {
                    Event(Message.StatisticUpdate, StatisticParameter.Distance, diff, true);
                }
            }
        }
    }
}
