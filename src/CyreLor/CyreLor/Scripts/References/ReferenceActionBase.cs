namespace CyreLor {
    using System.Collections.Generic;

    /// <summary>
    /// Основа конфига действия: у действия есть цена.
    /// </summary>
    [System.Serializable]
    public abstract class ReferenceActionBase : Reference {
        public abstract IPrice Price { get; }

        public ReferenceActionBase(Dictionary<string, object> dictionary) : base(dictionary) { }
    }
}
