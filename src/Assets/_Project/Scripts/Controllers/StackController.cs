/*
 * Keeps the player's primary-weapon slots as two lists: a base stack that is loaded from and
 * written to save data, and a battle stack built from it for use during play. Start subscribes it
 * to the UI and the scene manager. Their messages change slots, rebuild the battle stack, or ask
 * for the current weapon IDs, and the results go out through Event to this component's own
 * subscribers, the UI instance among them. The base stack is created lazily on first access and
 * sized by the profile's slot count. A weapon ID of -1 marks an empty slot throughout. Awake
 * registers the component in StaticContainer and keeps it across scene loads, and OnDestroy undoes
 * both registrations.
 */
namespace CyreLor {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Assertions;
    using static ExtensionsBase;

    public class StackController : MonoBehaviour, IStackController {
        /// <summary>
        /// When set, a GamePhase message with phase value 3 also rebuilds the battle stack.
        /// </summary>
        [SerializeField] private bool refreshOnHiding;
        /// <summary>
        /// Default weapon ID per slot index, passed as the load default; slots past the end of this
        /// array default to -1.
        /// </summary>
        [SerializeField] private int[] startItems;
        /// <summary>
        /// Inspector-visible mirror of the base stack's weapon IDs, allocated by the StackBase
        /// getter and kept in step by AddToStack and RefreshDebugValues.
        /// </summary>
        [SerializeField] private int[] debugWeaponID;
        /// <summary>
        /// Battle stack; index 0 is the weapon in hands. Read it through StackBattle, which creates
        /// the list on first use.
        /// </summary>
        private List<StackItem> stackBattle;
        /// <summary>
        /// Linear search returning the first slot holding weaponID, or -1 if none does; passing -1
        /// therefore finds the first empty slot.
        /// </summary>
        public int GetSlotID(int weaponID) {
            for (int i = 0; i < StackBase.Count; i++) {
                if (weaponID == StackBase[i].WeaponID) {
                    return i;
                }
            }
            return -1;
        }

        private void RefreshDebugData() {
        }

        public int GetWeaponID(int slotID) {
            // Out-of-range slots are logged and answered with -1, the same value used for an empty
            // slot.
            if (slotID < 0 || slotID >= StackBase.Count) {
                Debug.Log("[Stack Controller] Slot Id is " + slotID + " not valid to Stack count " + StackBase.Count);
                return -1;
            }
            return StackBase[slotID].WeaponID;
        }

        #region subscriber / sender
        #region properties
        // Members
        public string Description { get => "[StackController] " + name; set => name = value; }
        List<ISubscriber> subscribers;
        /// <summary>
        /// Created on first access, so subscribing works even before Start has run.
        /// </summary>
        public List<ISubscriber> Subscribers => subscribers == null ? subscribers = new List<ISubscriber>() : subscribers;
        #endregion

        public void AddSubscriber(ISubscriber subscriber) {
            // Duplicates are ignored, so each subscriber gets every event at most once.
            if (Subscribers.Contains(subscriber)) {
                return;
            }
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber) {
            Subscribers.Remove(subscriber);
        }

        public void Event(Message type, params object[] parameters) {
            for (int i = 0; i < Subscribers.Count; i++) {
                Subscribers[i].Reaction(type, parameters);
            }
        }

        /// <summary>
        /// Dispatches incoming messages; message types without a case are ignored.
        /// </summary>
        public virtual void Reaction(Message message, params object[] parameters) {
            switch (message) {
                case Message.GamePhase:
                    if (refreshOnHiding && parameters.Get<int>(0) == 3) {
                        Refresh();
                    }
                    break;
                case Message.WeaponChase: {
                        int slotID = parameters.Get<int>(1);
                        int newWeaponID = parameters.Get<int>(0);
                        // Only primary-slot changes are stored; other weapon slots are left to
                        // other handlers.
                        if (parameters.Get<WeaponSlot>(0) == WeaponSlot.Primary) {
                            AddToStack(newWeaponID, slotID);
                        }
                        break;
                    }
                case Message.LevelLoaded:
                    Refresh();
                    break;
                case Message.AddToStackNew:
                    // A false flag means the shop event should not add anything.
                    if (!parameters.Get<bool>(0)) {
                        break;
                    }

                    int weaponID = parameters.Get<int>(0);
                    // Only primary shop items go into this stack.
                    if (parameters.Get<ItemShopType>(0) == ItemShopType.ItemPrimary) {
                        Debug.Log("[StackController] add to stack from shop " + weaponID);
                        AddNewWeapon(weaponID);
                    }

                    break;
                case Message.SetWeapon:
                    Debug.Log(name + ": reaction on " + message + "; parameters: " + parameters.ToStringDebug() + "; Stack: " + StackBattle.Count, this);
                    // Announces the weapon at the requested battle-stack index without changing
                    // either stack.
                    Event(Message.StackWeaponTaken, WeaponSlot.Primary, StackBattle[parameters.Get<int>(0)].WeaponID, StackBattle);
                    break;
                case Message.WeaponDropped:
                    Debug.Log(name + ": reaction on " + message + "; parameters: " + parameters.ToStringDebug() + "; Stack: " + StackBattle.Count, this);
                    // The front item is the weapon in hands, so dropping it promotes the next one:
                    // a battle stack of [4, 2] becomes [2] and announces 2, and dropping the last
                    // item announces -1.
                    if (StackBattle.Count > 0) {
                        StackBattle.RemoveAt(0);
                    }
                    int weaponIDInHands = StackBattle.Count > 0 ? StackBattle[0].WeaponID : -1;
                    Event(Message.StackWeaponTaken, WeaponSlot.Primary, weaponIDInHands, StackBattle);
                    break;
                case Message.SetStackElements:
                    // A true flag marks a reply carrying the ID list, so only requests (false) are
                    // answered, and the answer is sent with the flag set.
                    if (parameters.Get<bool>(0)) {
                        break;
                    }
                    Event(Message.SetStackElements, true, GetWeaponIDList());
                    break;
                case Message.DeselectSlot:
                    DeselectSlot(parameters.Get<int>(0));
                    break;

                case Message.EntitySell: {
                        int changeWeaponID = parameters.Get<int>(0);
                        int slot = GetSlotID(changeWeaponID);
                        //not in inventory
                        if (slot == -1) {
                            break;
                        }
                        AddToStack(-1, slot);
                        Debug.Log("[Stack Controller] Sell item and set ID " + -1 + " to slot " + slot);
                    }
                    break;
                case Message.RefreshDebug:
                    RefreshDebugValues();
                    break;
            }
        }

        /// <summary>
        /// Adds a weapon not yet stacked into the first empty slot, or overwrites slot 0 when every
        /// slot is full. For example, [5, -1, 7] plus 9 gives [5, 9, 7], and [5, 6, 7] plus 9 gives
        /// [9, 6, 7]. A weapon that is already stacked changes nothing.
        /// </summary>
        private void AddNewWeapon(int newWeaponID) {
            if (GetSlotID(newWeaponID) == -1) {
                for (int i = 0; i < StackBase.Count; i++) {
                    if (StackBase[i].WeaponID == -1) {
                        AddToStack(newWeaponID, i);
                        Event(Message.StackChange, WeaponSlot.Primary, i, newWeaponID);
                        Debug.Log("[StackController] add to stack from shop " + newWeaponID + " to slot " + i);
                        return;
                    }
                }
                AddToStack(newWeaponID, 0);
                Event(Message.StackChange, WeaponSlot.Primary, 0, newWeaponID);
                Debug.Log("[StackController] add to stack from shop " + newWeaponID + " to slot " + 0);
            }
        }

        /// <summary>
        /// Snapshot of all slot weapon IDs in slot order, empty slots included as -1.
        /// </summary>
        private List<int> GetWeaponIDList() {
            List<int> stackIDList = new List<int>();
            for (int i = 0; i < StackBase.Count; i++) {
                stackIDList.Add(StackBase[i].WeaponID);
            }
            return stackIDList;
        }

        /// <summary>
        /// Clears the slot in memory only; unlike AddToStack, it writes nothing to save data.
        /// </summary>
        private void DeselectSlot(int slotID) {
            if (slotID >= 0 && slotID < StackBase.Count) {
                StackBase[slotID].WeaponID = -1;
                Debug.Log("[Stack Controller] Deselected slot number " + slotID + " to weapon ID -1");
            }
        }

        #endregion
        #region static        

        public bool IsEmpty => false;
        public StaticType StaticType { get => StaticType.StackController; }
        /// <summary>
        /// Registers this component in StaticContainer under StackController, so other code can
        /// reach it by type.
        /// </summary>
        public void SaveInstance() => StaticContainer.Set(StaticType, this);
        public void DeleteInstance() => StaticContainer.Set(StaticType, null);


        #endregion
        //StackItem
        List<StackItem> StackBattle => stackBattle == null ? stackBattle = new List<StackItem>() : stackBattle;
        List<StackItem> stackBase;
        public List<StackItem> StackBase {
            get {
                if (stackBase != null) {
                    return stackBase;
                }

                // On first access, each of the profile's slots loads its saved weapon ID. The
                // default is startItems[i], or -1 past the array, so startItems {3} with 2 slots
                // gives defaults 3 and -1.
                stackBase = new List<StackItem>(StaticType.Profile.Instance<IProfile>().Slots);
                for (int i = 0; i < StaticType.Profile.Instance<IProfile>().Slots; ++i) {
                    SaveInt itemID = new SaveInt(SaveKey.Slot, i);
                    int defaultValue = startItems.Length > i ? startItems[i] : -1;
                    itemID.SetDepth(new SaveInt(SaveKey.Weapon, defaultValue));
                    itemID.Load(defaultValue);
                    stackBase.Add(new StackItem((int)itemID.Value));

                    Debug.Log("[Stack Controller] Loaded slot number " + i + " with weapon ID " + stackBase[i].WeaponID);
                }

                // The mirror is sized here, so it only exists once StackBase has been read.
                debugWeaponID = new int[stackBase.Count];
                for (int i = 0; i < debugWeaponID.Length; i++) {
                    debugWeaponID[i] = stackBase[i].WeaponID;
                }

                return stackBase;
            }
        }
        /// <summary>
        /// True if any slot holds weaponID; passing -1 asks whether any slot is empty.
        /// </summary>
        public bool Contains(int weaponID) {
            for (int i = 0; i < StackBase.Count; i++) {
                if (StackBase[i].WeaponID == weaponID) {
                    return true;
                }
            }
            return false;
        }

        private void Awake() {
            for (int i = 0; i > startItems.Length; i++) {
                AddNewWeapon(startItems[i]);
            }
            // Keeps the controller alive across scene loads so that LevelLoaded can rebuild the
            // battle stack in each new scene.
            DontDestroyOnLoad(this);
            SaveInstance();
        }

        private void Start() {
            // Listens to UI and scene messages and sends its own events to the UI; StaticType
            // instances must exist by Start.
            StaticType.UI.AddSubscriber(this);
            StaticType.SceneManager.AddSubscriber(this);
            AddSubscriber(StaticType.UI.Instance());
        }

        /// <summary>
        /// Rebuilds the battle stack from the base stack's filled prefix and announces the front
        /// weapon, or -1 when that prefix is empty.
        /// </summary>
        private void Refresh() {
            StackBattle.Clear();
            StackBattle.AddRange(NormaliseStack(StackBase));
            Event(Message.StackWeaponTaken, WeaponSlot.Primary, StackBattle.Count > 0 ? StackBattle[0].WeaponID : -1, StackBattle);
        }

        public List<StackItem> NormaliseStack() {
            return NormaliseStack(stackBase);
        }

        /// <summary>
        /// Copies slots up to the first empty one, so [4, 2, -1, 8] gives [4, 2] and 8 is left out.
        /// The items are the same StackItem instances, since the code assigns WeaponID through list
        /// elements, which the language only allows for a reference type.
        /// </summary>
        public static List<StackItem> NormaliseStack(List<StackItem> stackBase) {
            var stack = new List<StackItem>();
            for (int i = 0; i < stackBase.Count; i++) {
                if (stackBase[i].WeaponID == -1) {
                    break;
                }
                else {
                    stack.Add(stackBase[i]);
                }
            }
            return stack;
        }

        void OnDestroy() {
            StaticType.UI.RemoveSubscriber(this);
            StaticType.SceneManager.RemoveSubscriber(this);
            DeleteInstance();
        }

        /// <summary>
        /// Puts the weapon in front, making it the weapon in hands, and announces it.
        /// </summary>
        public void AddToBattleStack(int weaponId) {
            StackBattle.Insert(0, new StackItem(weaponId));
            Event(Message.StackWeaponTaken, WeaponSlot.Primary, weaponId, StackBattle);
        }

        private void AddToStack(int weaponId, int slotId) {

            // Reading StackBase here also loads the stack and allocates debugWeaponID before it is
            // written below.
            if (slotId >= StackBase.Count) {
                return;
            }

            // Empties any slot already holding this weapon, so a weapon ends up in one slot only.
            // When weaponId is -1, empty slots simply stay empty.
            for (int i = 0; i < StackBase.Count; i++) {
                if (StackBase[i].WeaponID == weaponId) {
                    StackBase[i].WeaponID = -1;
                }
            }
            debugWeaponID[slotId] = weaponId;
            StackBase[slotId] = new StackItem(weaponId);
            // Persists the new ID under this slot's key, the same key the StackBase getter loads
            // from.
            SaveInt itemID = new SaveInt(SaveKey.Slot, slotId);
            itemID.SetDepth(new SaveInt(SaveKey.Weapon, weaponId));
            itemID.Save();
        }

        /// <summary>
        /// Copies the current slot IDs into the inspector mirror on RefreshDebug.
        /// </summary>
        public void RefreshDebugValues() {
            for (int i = 0; i < StackBase.Count; i++) {
                debugWeaponID[i] = StackBase[i].WeaponID;
            }
        }
    }

}
