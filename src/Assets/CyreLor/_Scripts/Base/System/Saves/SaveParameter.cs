/*
 * A chain of keyed values: SetDepth appends links, Path joins each link's key and value into one
 * storage key, and Value reads or writes only the last link. Save and Load pass that path to the
 * last link's Read and Write, so the last link's subclass picks the storage type. The values of
 * the earlier links only become part of the key.
 */
namespace CyreLor
{
    /// <summary>
    /// Сохраняемое значение с ключом. Цепочка SetDepth даёт вложенный ключ: "Unit_3/Slot_1/Weapon";
    /// значение цепочки — значение последнего звена.
    /// </summary>
    public abstract class SaveParameter
    {
        private readonly SaveKey key;
        private object value;
        private SaveParameter depth;

        public object Value
        {
            // Recurses to the last link, so for a chain of three links the first link's own value
            // is never returned.
            get { return depth == null ? value : depth.Value; }
            set
            {
                if (depth == null)
                {
                    this.value = value;
                }
                else
                {
                    depth.Value = value;
                }
            }
        }

        /// <summary>
        /// Only inner links add "_" and their value; the last link adds just its key. For example,
        /// link A with value 5 followed by link B gives "A_5/B", and a single link gives only its
        /// key name.
        /// </summary>
        private string Path => depth == null ? key.ToString() : key + "_" + value + "/" + depth.Path;

        protected SaveParameter(SaveKey key, object value)
        {
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// Добавить звено в конец цепочки.
        /// </summary>
        public void SetDepth(SaveParameter parameter)
        {
            // Walks down to the last link and attaches there, so repeated calls grow one straight
            // chain rather than replacing the second link.
            if (depth == null)
            {
                depth = parameter;
            }
            else
            {
                depth.SetDepth(parameter);
            }
        }

        public void Save()
        {
            // The full path is computed from the first link, but only the last link's Write is
            // used, with the last link's value.
            Last.Write(Path, Value);
        }

        public void Load(object defaultValue)
        {
            // Assigns the last link's field directly; the result is the same as going through the
            // Value setter from the head.
            Last.value = Last.Read(Path, defaultValue);
        }

        private SaveParameter Last => depth == null ? this : depth.Last;

        protected abstract object Read(string path, object defaultValue);

        protected abstract void Write(string path, object value);
    }
}
