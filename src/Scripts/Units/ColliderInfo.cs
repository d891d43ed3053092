/*
 * Sorts a scene object into gift, bonus, crash or car roles through serialized flags and caches
 * the components each role needs. Init, run from Start, gathers those components, lets a child
 * Attacker's collider win, and registers this object with the shared colliders container when a
 * collider was found. OnDestroy destroys the visual model and unregisters under a matching
 * collider check. The unit model is created lazily from a resource prefab the first time Model,
 * Renderer or Customizer is read, and it is placed at this object's position.
 */
using CyreLor.ATTRIBUTES;
using CyreLor.BOTS;
using CyreLor.CROWD;
using UnityEngine;
using CyreLor.UI;
using System.Runtime.CompilerServices;
using DG.Tweening;
using TMPro;
using UnityEngine.Purchasing;

namespace CyreLor
{
    public class ColliderInfo : MonoBehaviour
    {
        [SerializeField] private bool isGift;
        [SerializeField] private bool isBonus;
        [SerializeField] private bool isCrash;
        [SerializeField] private bool isCar;

        BonusCrowd bonus;
        UnitGift gift;
        ICrashable crashable;

        Collider collider;
        AI ai;
        SettingsContainer settingsContainer;
        PController pController;
        PlayerCrowd player;
        CustomizerCrowd customizer;
        Attacker attacker;
        Collider[] colliders;
        GameObject model;
        Renderer renderer;

        public bool Spawned { get; set; }

        public bool IsCrash => isCrash;
        public bool IsCar => isCar;
        public ICrashable Crashable => crashable;

        public Renderer Renderer
        {
            get
            {
                // Reading Model here can itself instantiate the model prefab if it does not exist
                // yet.
                if (renderer == null)
                {
                    renderer = Model.GetComponentInChildren<SkinnedMeshRenderer>();
                }

                return renderer;
            }
        }

        public GameObject Model
        {
            get
            {
                // The prefab is instantiated once per ColliderInfo and later reads return the
                // cached instance. The renderer is cached in the same step, so Renderer does not
                // search again.
                if(model == null)
                {
                    model = Instantiate(UnityEngine.Resources.Load<GameObject>("Prefabs/Units/unit_model"));
                    model.transform.position = transform.position;
                    renderer = model.GetComponentInChildren<SkinnedMeshRenderer>();
                }

                return model;
            }
        }

        public bool IsGift => isGift;
        public UnitGift Gift => gift;

        public bool IsBonus => isBonus;
        public BonusCrowd Bonus => bonus;

        public Collider[] Colliders => colliders;

        

        void Start()
        {
            Init();
        }

        void OnDestroy()
        {
            Destroy(model);

            // Unregistering is skipped when the container is gone or no collider was found,
            // matching Init, which registers only when a collider exists.
            if(StaticType.CollidersContainer.Exists() && Collider != null)
            {
                StaticType.CollidersContainer.Instance<IColliderInfoContainer>().UnRegister(this);
            }
        }

        public void Init()
        {
            if (isGift)
            {
                gift = GetComponent<UnitGift>();
                Collider = GetComponent<Collider>();
            }

            if (isBonus)
            {
                bonus = GetComponent<BonusCrowd>();
                Collider = GetComponent<Collider>();
            }

            if (isCrash)
            {
                crashable = GetComponent<ICrashable>();
                Collider = GetComponent<Collider>();
            }

            // Player is looked up only when nothing assigned it earlier, so a value set from
            // outside before Init is kept.
            if(Player == null)
            {
                Player = GetComponent<PlayerCrowd>();
            }

            Attacker = GetComponentInChildren<Attacker>();

            // An Attacker in the children overrides any collider found by the role checks above,
            // so registration uses the attacker's collider.
            if(Attacker != null)
            {
                Collider = Attacker.GetComponent<Collider>();
            }

            SettingsContainer = GetComponent<SettingsContainer>();
            PController = GetComponent<PController>();

            // AI stays null when there is no PController; otherwise the controller's AI is cast to
            // the concrete AI type.
            AI = PController == null ? null : (AI)PController.AI;

            if(Collider != null)
            {
                StaticType.CollidersContainer.Instance<IColliderInfoContainer>().Register(this);
            }
        }

        public Attacker Attacker { get; set; }

        public CustomizerCrowd Customizer
        {
            get
            {
                if (customizer == null)
                {
                    customizer = Model.GetComponent<CustomizerCrowd>();
                }

                return customizer;
            }
        }

        public Collider Collider { get; set; }

        public AI AI { get; set; }

        public SettingsContainer SettingsContainer { get; set; }

        public PController PController { get; set; }

        public PlayerCrowd Player { get; set; }
    }
}
