/*
 * Player profile service. Start subscribes it to the UI when that exists and fills four data
 * collections from the "profile" file through IFiles. From then on, LateUpdate writes the whole
 * profile once in any frame where a collection is flagged Changed, and Save clears those flags. It
 * registers itself under both ProfileCommon and Profile in StaticContainer. Subclasses add
 * collections by overriding GetCollections, GetDatas, Serialize and Deserealize together.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Профиль игрока: ресурсы, длинные, логические и строковые значения; игры добавляют свои коллекции.
    /// Загружается из файла при старте, сохраняется при изменениях.
    /// </summary>
    public class ProfileBase : StaticBehaviour, IProfileCommon
    {
        private const string FileName = "profile";

        private DataResources resources = new DataResources();
        private DataLongs longs = new DataLongs();
        private DataBools bools = new DataBools();
        private DataStrings strings = new DataStrings();

        /// <summary>
        /// Stays false until Start has read the file, so LateUpdate never writes the initial empty
        /// collections over the saved profile.
        /// </summary>
        private bool loaded;

        public override StaticType StaticType => StaticType.ProfileCommon;

        public override void SaveInstance()
        {
            base.SaveInstance();
            // Also registered under StaticType.Profile, so lookups by either type find this one
            // object.
            StaticContainer.Set(StaticType.Profile, this);
        }

        public override void DeleteInstance()
        {
            base.DeleteInstance();
            // Clears the Profile slot only if it still points to this object, so a profile
            // registered later is not removed.
            if (ReferenceEquals(StaticContainer.Get(StaticType.Profile), this))
                StaticContainer.Set(StaticType.Profile, null);
        }

        protected virtual void Start()
        {
            if (StaticType.UI.Exists())
                AddSubscriber(StaticType.UI.Instance());
            // Each collection reads its own key ("resources", "longs" and so on) from the
            // dictionary the file returns.
            Deserealize(StaticType.Files.Instance<IFiles>().GetFromFile(FileName));
            loaded = true;
        }

        private void LateUpdate()
        {
            if (!loaded)
                return;
            foreach (var collection in GetCollections())
            {
                if (collection.Changed)
                {
                    Save();
                    return;
                }
            }
        }

        public void Save()
        {
            StaticType.Files.Instance<IFiles>().PutIntoFile(FileName, Serialize());
            // Flags are cleared only after the write call, so a change made during serialization
            // is lost from the flags.
            foreach (var collection in GetCollections())
                collection.Changed = false;
        }

        /// <summary>Сохранить сейчас, не дожидаясь конца кадра.</summary>
        protected void SaveImmediate()
        {
            Save();
        }

        protected void OnChanged()
        {
            Save();
        }

        protected virtual List<DataCollection> GetCollections()
        {
            // Builds a new list on each call; LateUpdate and Save only see the collections
            // returned here.
            return new List<DataCollection> { resources, longs, bools, strings };
        }

        public virtual T GetDatas<T>(ReferenceType type) where T : DataCollection
        {
            switch (type)
            {
                // The as cast gives null when T does not match the stored collection.
                case ReferenceType.Resources: return resources as T;
                case ReferenceType.Longs: return longs as T;
                case ReferenceType.Bools: return bools as T;
                case ReferenceType.Strings: return strings as T;
            }
            return null;
        }

        public long GetDependence(ReferenceType type, string id)
        {
            // Asking for the DataCollection base type accepts any collection; an unknown type or
            // id yields 0.
            var data = GetDatas<DataCollection>(type)?.GetItem<Data>(id);
            return data == null ? 0 : data.PriceDependenceValue;
        }

        public virtual Dictionary<string, object> Serialize()
        {
            // These keys must match the ones Deserealize reads, or saved data will not load back.
            return new Dictionary<string, object>
            {
                ["resources"] = resources.Serialize(),
                ["longs"] = longs.Serialize(),
                ["bools"] = bools.Serialize(),
                ["strings"] = strings.Serialize()
            };
        }

        public virtual void Deserealize(Dictionary<string, object> data)
        {
            resources.Load("resources", data);
            longs.Load("longs", data);
            bools.Load("bools", data);
            strings.Load("strings", data);
        }

        /// <summary>
        /// Virtual so subclasses can extend it; the base only sends Message.ProfileLoaded.
        /// </summary>
        protected virtual void Loaded()
        {
            Event(Message.ProfileLoaded);
        }
    }
}
