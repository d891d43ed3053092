/*
 * A serializable pairing of a shell id with its ShellBehavior prefab; Prefab gives that prefab's
 * GameObject.
 */
using System;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    [Serializable]
    public class ShellResource : IResource
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private ShellBehavior prefab;
        public int Id => id;
        public GameObject Prefab => prefab.gameObject;
    }
}
