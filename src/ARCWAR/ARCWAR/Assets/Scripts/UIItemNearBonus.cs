/*
 * Keeps an on-screen marker over the bonus nearest to a player, and when that bonus falls outside
 * the panel margins, pins the marker to the edge and turns it toward the target. Initialize stores
 * the player and the parent panel's rect, then starts GetNear. Every two seconds GetNear asks the
 * game manager for the nearest bonus and caches its root and sprite. Update reads that cached root
 * every frame: it projects it into panel coordinates, clamps it to the margins, and sets the
 * rotator angle and anchored position.
 */
using CyreLor.CROWD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemNearBonus : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image image;
        [SerializeField]
        private TextMeshProUGUI distance;
        [SerializeField]
        private RectTransform parent;
        [SerializeField]
        private RectTransform rotator;
        [SerializeField]
        private Transform root;
        [SerializeField]
        Vector2 offsetDown = new Vector2(128, 128);
        [SerializeField]
        Vector2 offsetUp = new Vector2(128, 128);
        [SerializeField]
        GameObject enabler;
        #endregion
        PlayerCrowd player;
        Vector3 eulerAngles;
        Vector2 center = Vector2.up;
        Vector2 angle = Vector2.up;
        bool onScreen;
        Vector2 pos;
        Rect rect;
        #region Properties
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemNearBonus;
        #endregion

        #region Public methods
        IGameManager gameManager;
        GameObject currentBonus;
        public void DestroySelf() => Destroy(gameObject);
        public void Initialize(params object[] parameters)
        {
            player = parameters.Get<PlayerCrowd>(0);
            parent = (RectTransform)transform.parent;
            rect = parent.rect;
            center = new Vector2(rect.width / 2f, rect.height / 2f);
          
            gameManager = StaticType.GameManager.Instance<IGameManager>();
            StartCoroutine(GetNear());
        }

        System.Collections.IEnumerator GetNear()
        {
            while (true)
            {
                if (player == null) { yield break; }
                GameObject bonus = gameManager.GetNearBonus(player.Root.position);
                // Root and sprite change only when the nearest bonus changes. When the nearest
                // bonus becomes null, the previous root stays cached and only the enabler is
                // turned off.
                if (bonus != currentBonus)
                {
                    currentBonus = bonus;
                    if (currentBonus != null)
                    {
                        var cond = bonus.GetComponent<BonusCrowd>();
                        root = cond.Root;
                        image.sprite = cond.Sprite;

                    }
                }
                enabler.SetActive(bonus != null);
                yield return new WaitForSeconds(2f);
            }
        }

        private void Update()
        {
            if (player == null)
            {
                return;
            }
            if(root == null)
            {
                if(enabler.activeSelf)
                    enabler.SetActive(false);
                return;
            }
            onScreen = true;

            pos = root.position.From3DToUI(MainCamera, UI);
            pos.x = pos.x * rect.width;
            pos.y = pos.y * rect.height;
            center = pos;



            // A coordinate within offsetDown of either edge counts as off-screen. The clamp's
            // lower bound is offsetUp and its upper bound is the panel size minus offsetDown.
            // Example with width 1000 and both offsets 128: x = 1200 clamps to 872.
            if (pos.x > rect.width - offsetDown.x || pos.x < offsetDown.x)
            {
                pos.x = Mathf.Clamp(pos.x, offsetUp.x, rect.width - offsetDown.x);
                onScreen = false;
            }

            if (pos.y > rect.height - offsetDown.y || pos.y < offsetDown.y)
            {
                pos.y = Mathf.Clamp(pos.y, offsetUp.y, rect.height - offsetDown.y);
                onScreen = false;
            }



            if (onScreen)
            {
                eulerAngles.z = 0;
            }
            else
            {
                   var centerTo = pos - center;

                // The angle runs counter-clockwise from up to the vector from the unclamped point
                // (kept in center) to the clamped one. In the example above that vector is (-328,
                // 0), so z becomes 90.
                eulerAngles.z = Vector2.SignedAngle(angle, centerTo);
            }

            rotator.localEulerAngles = eulerAngles;
            rectTransform.anchoredPosition = pos;
        }

        public void Move(int index)
        {

        }
        #endregion
    }
}
