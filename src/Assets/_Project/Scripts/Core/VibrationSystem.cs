/*
 * Wraps the Android vibrator service and lets a profile setting switch single vibrations off. The
 * service is fetched through the current Unity activity when the object is created and stays null
 * on other platforms, so every call there does nothing. Start subscribes to ProfileCommon, whose
 * ProfileLoaded message makes Reaction look up the setting by dataBoolId, and OnDestroy
 * unsubscribes.
 */
namespace CyreLor {
    using ATTRIBUTES;
    using UnityEngine;

    public class VibrationSystem : StaticBehaviour, IVibrationSystem {
        private readonly AndroidJavaObject vibrator =
            Application.platform == RuntimePlatform.Android ? new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "vibrator") : null;
        [SerializeField, ReferenceSelector(ReferenceType.Bools)]
        private string dataBoolId = "bools.settings.vibration";
        private DataBool dataBool;

        public override void Reaction(Message message, params object[] parameters) {
            base.Reaction(message, parameters);
            switch (message) {
                case Message.ProfileLoaded:
                    dataBool = ReferenceType.Bools.GetData<DataBool>(dataBoolId);
                    break;
                default:
                    break;
            }
        }

        #region implemented abstract members of StaticBehaviour
        public override StaticType StaticType { get => StaticType.VibrationSystem; }
        #endregion

        private void Start() {
            StaticType.ProfileCommon.AddSubscriber(this);
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            StaticType.ProfileCommon.RemoveSubscriber(this);
        }

        public void Vibrate(long milliseconds) {
            // Before a profile has loaded, dataBool is null, so vibration is allowed rather than
            // blocked.
            if (dataBool != null) {
                if (!dataBool.Value) {
                    return;
                }
            }

            if (vibrator != null) {
                vibrator.Call("vibrate", milliseconds);
            }
        }

        /// <summary>
        /// This overload checks only that a vibrator exists and does not read the setting.
        /// </summary>
        public void Vibrate(long[] pattern, int repeat) {
            if (vibrator != null) {
                vibrator.Call("vibrate", pattern, repeat);
            }
        }
    }
}
