/*
 * Drives the zoom crosshair overlay from broadcast messages. A Zoom message shows or hides the
 * whole panel, and AutoShotTimer messages show a countdown slider and text while an automatic shot
 * is pending. It registers with the UI and Input channels in Awake and unregisters in OnDestroy.
 * Start hides both the panel and the timer slider, so nothing appears until the first zoom-in.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Type = System.Type;
using Text = UnityEngine.UI.Text;

namespace CyreLor.UI
{
    public class PanelCrosshair : UIBase ,ISubscriber
    {
        public virtual string Description
        {
            get { return "[PanelCrosshair] " + name; }
            set { name = value; }
        }

        [SerializeField]
        private TextMeshProUGUI timerText;

        [SerializeField]
        private Slider timerImage;

        [SerializeField]
        private Slider zoomValue;

        /// <summary>
        /// Called by the channels it subscribed to; any other message falls through the switch with
        /// no effect.
        /// </summary>
        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.Zoom:
                    // Each Zoom message also hides the timer slider, so a countdown left showing
                    // is cleared whenever zoom changes.
                    gameObject.SetActive(parameters.Get<bool>(0));
                    if (timerImage != null)
                    {
                        timerImage.gameObject.SetActive(false);
                    }

                    // The zoom slider is synced from the camera's zoom FOV percent only on the
                    // first zoom-in. After that, firstZoom stays false and the slider keeps its
                    // own value.
                    if (parameters.Get<bool>(0) && zoomValue != null && firstZoom)
                    {
                        zoomValue.value = ExtensionsBase.Instance<IMainCamera>(StaticType.MainCamera).Effecter.ZoomFOV.Percent;
                        firstZoom = false;
                    }

                    break;
                case Message.AutoShotTimer:
                {
                    var clamper = parameters.Get<Clamper>(0);
                    // The timer shows only while current is strictly between 0 and Max. With Max
                    // 3, current 1.5 shows the text and sets the slider to Percent, while current
                    // 0 or 3 hides the slider.
                    if (clamper.current != clamper.Max && clamper.current > 0)
                    {
                        if (timerImage != null)
                        {
                            timerImage.gameObject.SetActive(true);
                        }

                        if (timerText != null)
                        {
                            timerText.text = clamper.current.Round(2).ToString("{0.00}");
                        }

                        if (timerImage != null)
                        {
                            timerImage.value = clamper.Percent;
                        }
                    }
                    else
                    {
                        if (timerImage != null)
                        {
                            timerImage.gameObject.SetActive(false);
                        }
                    }

                    break;
                }
            }
        }

        bool firstZoom = true;

        protected override void Awake()
        {
            base.Awake();
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            ExtensionsBase.AddSubscriber(StaticType.Input, this);
        }

        void Start()
        {
            gameObject.SetActive(false);
            if (timerImage != null)
            {
                timerImage.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            ExtensionsBase.RemoveSubscriber(StaticType.Input, this);
        }
    }
}
