/*
 * Describes one plant type: visual settings for its seeds, fence and harvest, plus rarity, group,
 * setup and water flags, a starting unlock mask and a harvest sound index. Deserealize and
 * Serialize map these to a dictionary using matching keys, storing enums and the sound index as
 * long. DataPlant copies UnlockState as its initial part mask when it is created from this
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [System.Serializable]
    public class ReferencePlant : Reference
    {
        [SerializeField]
        private double seedsAnimationSpeed = 1;
        [SerializeField]
        private double seedsAnimationPower = 1;
        /// <summary>
        /// plantType is neither read in Deserealize nor written in Serialize, so its value comes
        /// only from the Unity-serialized field.
        /// </summary>
        [SerializeField]
        private PlantType plantType;
        [SerializeField]
        private SeedsImageDensity seedsDensity;
        [SerializeField]
        private FenceType fenceType;
        [SerializeField]
        private HarvestType harvestType;
        [SerializeField]
        private SeedsImageAnimation seedsAnimation;
        [SerializeField]
        private long rarity = 1;
        [SerializeField]
        private double seedsScale = 1;
        [SerializeField]
        private long group;
        [SerializeField]
        private bool setup;
        [SerializeField]
        private bool water;
        /// <summary>
        /// Bit mask of the parts already set on a new DataPlant. If it is full for the four parts
        /// of a locked plant, the plant starts at level 0.
        /// </summary>
        [SerializeField]
        private long unlockState;
        /// <summary>
        /// Stored as an int but written to and read from the dictionary as a long.
        /// </summary>
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundHarvest = -1;

        public PlantType PlantType { get { return plantType; } }
        public SeedsImageDensity SeedsDensity { get { return seedsDensity; } }
        public FenceType FenceType { get { return fenceType; } }
        public HarvestType HarvestType { get { return harvestType; } }
        public SeedsImageAnimation SeedsAnimation { get { return seedsAnimation; } }

        public double SeedsAnimationSpeed { get { return seedsAnimationSpeed; } }
        /// <summary>
        /// Exposes seedsAnimationPower under the name SpriteAnimationPower.
        /// </summary>
        public double SpriteAnimationPower { get { return seedsAnimationPower; } }

        public long Rarity { get { return rarity; } }
        public double SeedsScale { get { return seedsScale; } }

        public long Group { get { return group; } }
        public bool Setup { get { return setup; } }
        public bool Water { get { return water; } }
        public long UnlockState { get { return unlockState; } }
        public int SoundHarvest { get { return soundHarvest; } }

        /// <summary>
        /// The parameterless constructor leaves every field at its initializer.
        /// </summary>
        public ReferencePlant()
        {
        }

        public ReferencePlant(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);

            // Enums and the sound index are read as long and cast back, mirroring Serialize.
            group = dictionary.Extract<long>("group");
            rarity = dictionary.Extract<long>("rarity");

            unlockState = dictionary.Extract<long>("unlockState");
            seedsDensity = (SeedsImageDensity)dictionary.Extract<long>("seedsDensity");
            seedsAnimation = (SeedsImageAnimation)dictionary.Extract<long>("seedsAnimation");
            seedsAnimationSpeed = dictionary.Extract<double>("seedsAnimationSpeed");
            seedsAnimationPower = dictionary.Extract<double>("seedsAnimationPower");

            soundHarvest = (int)dictionary.Extract<long>("soundHarvest");

            seedsScale = dictionary.Extract<double>("seedsScale");

            setup = dictionary.Extract<bool>("setup");
            water = dictionary.Extract<bool>("water");
            fenceType = (FenceType)dictionary.Extract<long>("fenceType");
            harvestType = (HarvestType)dictionary.Extract<long>("harvestType");
        }

        public override Dictionary<string, object> Serialize()
        {
            // Each key here must match the one read in Deserealize so values survive a round trip.
            var data = base.Serialize();

            data["group"] = group;
            data["rarity"] = rarity;
            data["unlockState"] = unlockState;
            data["seedsDensity"] = (long)seedsDensity;
            data["seedsAnimation"] = (long)seedsAnimation;
            data["seedsAnimationSpeed"] = seedsAnimationSpeed;
            data["seedsAnimationPower"] = seedsAnimationPower;
            data["fenceType"] = (long)fenceType;
            data["harvestType"] = (long)harvestType;
            data["soundHarvest"] = (long)soundHarvest;
            data["seedsScale"] = seedsScale;
            data["setup"] = setup;
            data["water"] = water;
            return data;
        }
    }
}
