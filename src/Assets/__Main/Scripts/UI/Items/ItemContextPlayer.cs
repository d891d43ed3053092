/*
 * Draws an on-screen marker for one player crowd, showing its nick, its count, its rank icon and
 * an arrow, and keeps the marker over the crowd's root transform. Initialize stores the player and
 * fills the fixed parts. It also subscribes UpdateCount to OnChange and caches the parent rect and
 * root, and OnDestroy removes that subscription. Each frame, Update projects the root into the
 * parent rect and clamps the marker inside margins; when clamping happens, it hides the nick and
 * turns the arrow.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemContextPlayer : UIBase, IUIItem
    {
        
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemContextPlayer;

        [SerializeField] private TextMeshProUGUI nick;
        [SerializeField] private TextMeshProUGUI count;
        [SerializeField] private Image pointsBG;
        [SerializeField] private Image directionalArrow;
        [SerializeField] private RectTransform parent;
        [SerializeField] private Image rankIcon;
        [SerializeField] private RectTransform rotator;
        [SerializeField] private Vector2 offsetDown = new Vector2(128f, 128f);
        [SerializeField] private Vector2 offsetUp = new Vector2(128, 128);

        [SerializeField] private GameObject arrow;

        private PlayerCrowd player;

        private Vector3 eulerAngles;

        Vector2 center = Vector2.up;
        Vector2 angle = Vector2.up;
        private Transform root;

        private bool onScreen;

        Vector2 pos;
        private Rect rect;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            player = parameters.Get<PlayerCrowd>(0);

            gameObject.name = player.name;

            nick.text = player.Nick;
            pointsBG.color = player.Color;
            directionalArrow.color = player.Color;
            UpdateCount();
            player.OnChange += UpdateCount;

            // The parent rect cached below is the area Update places and clamps the marker in, so
            // Update relies on Initialize having run first.
            parent = (RectTransform)transform.parent;

            IRank rank = player.Rank;

            if(rankIcon != null)
            {
                Sprite icon = this.ResourcesLoader.Load<Sprite>(rank.Icon);
                if (icon != null)
                {
                    rankIcon.sprite = icon;
                }
            }

            rect = parent.rect;
            center = new Vector2(rect.width / 2f, rect.height / 2f);

            root = player.Root;
        }

        private void OnDestroy()
        {
            if(player != null)
            {
                player.OnChange -= UpdateCount;
            }
        }

        private void UpdateCount()
        {
            count.text = player.Count.ToString();
        }

        private void Update()
        {
            onScreen = true;
            // The projection is multiplied by the parent size, so it is used as a fraction of the
            // rect: in a 1080x1920 rect, (0.5, 0.5) becomes (540, 1024) after the 64-unit lift.
            pos = root.position.From3DToUI(MainCamera, UI);
            pos.x *= rect.width;
            pos.y *= rect.height;
            pos.y += 64;

            // center keeps the unclamped point so the arrow angle below can compare it with the
            // clamped one.
            center = pos;

            // The test and the upper bound use offsetDown, and the lower clamp bound uses
            // offsetUp. With width 1080 and both set to 128, x = 1500 clamps to 952 and the marker
            // counts as off-screen.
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

            if (nick.gameObject.activeSelf != onScreen)
            {
                nick.gameObject.SetActive(onScreen);
            }

            if (onScreen)
            {
                eulerAngles.z = 0;
            }
            else
            {
                // The angle runs from up to the vector from the unclamped point to the clamped
                // one: x = 1500 clamped to 952 gives (-548, 0), a signed angle of 90 degrees.
                eulerAngles.z = Vector2.SignedAngle(angle, pos - center);
            }

            rotator.localEulerAngles = eulerAngles;
            rectTransform.anchoredPosition = pos;

        }

        public void Move(int index)
        {

        }
    }
}
