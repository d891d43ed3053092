using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Reference container that serves the rank, scene and weapon references assigned in the
	/// inspector, and hands every other type to the base container. The as cast gives null when T
	/// does not match the stored collection.
	/// </summary>
	public class ReferencesContainerSniperDuel : ReferencesContainerBase
	{
		[SerializeField] private ReferenceRanks             ranks;
        [SerializeField] private ReferenceScenes            scenes;
        [SerializeField] private ReferenceWeapons           weapons;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Ranks:
                    return this.ranks as T;
                
                case ReferenceType.Scenes:
                    return this.scenes as T;
                
                case ReferenceType.Weapons:
                    return this.weapons as T;
                
                default:
                    return base.GetRefs<T>(type);
            }
        }        
	}
}
