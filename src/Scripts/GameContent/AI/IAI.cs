/*
 * A do-nothing implementation of IAI and ISender: every method body is empty and the properties
 * only store what is assigned, so calls on it change nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.BOTS
{
    public  class EmptyAI : IAI, ISender
    {
        private List<Vector3> path;

        public bool Main { get; set; }
        public bool Enabled { get; set; }
        public int Team { get; set; }
        public string Description {get;set;}
        public List<ISubscriber> Subscribers { get; set; }
        public List<Vector3> Path { get => path; set => path = value; }

        /// <summary>
        /// Subscribers is left untouched, so it stays null unless assigned.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {

        }

        public void Awake()
        {

        }

        public void Event(Message type, params object[] parameters)
        {

        }

        public void OnDestroy()
        {

        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {

        }

        public void Start()
        {

        }

        public void Update()
        {

        }
        public void OnDrawGizmosSelected()
        {

        }
    }

}
