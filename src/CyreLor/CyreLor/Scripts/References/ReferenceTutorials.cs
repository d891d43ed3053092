/*
 * Defines tutorial steps, the collection that indexes them by level, tutorials that each own a
 * steps collection, and the collection of tutorials. Steps are serialized flags and values read
 * through getters, and nothing here changes them at run time.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One tutorial step. stepToSave defaults to -1, count and scale default to 1, and showHand
    /// defaults to true.
    /// </summary>
    [System.Serializable]
    public class ReferenceTutorialStep : ReferenceBase {
        [SerializeField] private string            item       = default;
        [SerializeField] private bool              getCase    = default;
        [SerializeField] private bool              findUnit   = default;
        [SerializeField] private bool              findBox    = default;
        [SerializeField] private bool              merge      = default;
        [SerializeField] private bool              putIntoWay = default;
        [SerializeField] private Message           message    = Message.None;
        [SerializeField] private long              count      = 1;
        [SerializeField] private float             scale      = 1;
        [SerializeField] private long              stepToSave = -1;
        [SerializeField] private bool              showHand          = true;
        [SerializeField] private bool              quickTransition = default;

        public bool QuickTransition => quickTransition;
        public bool ShowHand => showHand;
        public bool PutIntoWay => putIntoWay;
        public bool Merge => merge;
        public long StepToSave => stepToSave;
        public bool FindUnit => findUnit;
        public bool FindBox => findBox;
        public bool GetCase => getCase;
        public float Scale => scale;
        /// <summary>
        /// Level is an alias for Order, so ItemsByLevel keys steps by their order.
        /// </summary>
        public long Level => Order;
        public string Item => item;
        public Message Message => message;
        public long Count => count;
        public ReferenceTutorialStep() { }
        public ReferenceTutorialStep(Dictionary<string, object> dictionary) { }
    }

    [System.Serializable]
    public class ReferenceTutorialSteps : ReferenceCollection {
        [SerializeField] private List<ReferenceTutorialStep> items = default;
        private Dictionary<long, ReferenceTutorialStep> itemsByLevel = default;

        public override List<IReference> Items => items.Convert<ReferenceTutorialStep>();
        /// <summary>
        /// Built on first read by mapping each step's Level to the step. When two steps share a
        /// level, the later one in the list wins. The map is not rebuilt, so steps saved after the
        /// first read are missing from it.
        /// </summary>
        public Dictionary<long, ReferenceTutorialStep> ItemsByLevel {
            get {
                if (itemsByLevel == null) {
                    itemsByLevel = new Dictionary<long, ReferenceTutorialStep>();
                    foreach (ReferenceTutorialStep item in items) {
                        itemsByLevel[item.Level] = item;
                    }
                }
                return itemsByLevel;
            }
        }
        public override void Save(List<IReference> list) { items = list.Convert<ReferenceTutorialStep>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceTutorialStep(dictionary);
        }
    }

    /// <summary>
    /// Groups one tutorial's own steps collection, which is exposed read-only through Steps.
    /// </summary>
    [System.Serializable]
    public class ReferenceTutorial : ReferenceBase {
        [SerializeField] private ReferenceTutorialSteps steps = default;

        public ReferenceTutorialSteps Steps => steps;

        public ReferenceTutorial(Dictionary<string, object> dictionary) : base(dictionary) { }
        public ReferenceTutorial() { }
    }

    [System.Serializable]
    public class ReferenceTutorials : ReferenceCollection {
        [SerializeField] private List<ReferenceTutorial> items = default;

        public override List<IReference> Items => items.Convert<ReferenceTutorial>();

        public override void Save(List<IReference> list) { items = list.Convert<ReferenceTutorial>(); }
        public override IReference CreateItem(Dictionary<string, object> dictionary) {
            return new ReferenceTutorial(dictionary);
        }
    }
}
