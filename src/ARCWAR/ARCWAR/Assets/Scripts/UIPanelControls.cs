/*
 * Fades out and then destroys the controls overlay once movement input arrives, listening on the
 * input bus from Start until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelControls : UIBase, ISubscriber
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        #region ISubscriber
        public string Description { get; set; }
        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.Axis:
                    Dictionary<int, float> d = parameters.Get<Dictionary<int, float>>(0);
                    float x;
                    // A missing axis key leaves x or z at zero, so only a nonzero value on key 0
                    // or 1 starts the fade.
                    d.TryGetValue(0, out x);
                    float z;
                    d.TryGetValue(1, out z);

                    if (Mathf.Abs(x) > 0 || Mathf.Abs(z) > 0)
                    {
                        StartCoroutine(TweenAlpha());
                    }


                    break;
            }
        }

        IEnumerator TweenAlpha()
        {
            while(canvasGroup.alpha > 0)
            {
                // Alpha drops by the frame's elapsed time, so a fully opaque group reaches zero in
                // about one second before the object is destroyed.
                canvasGroup.alpha -= Time.deltaTime;
                yield return null;
            }
            Destroy(gameObject);
        }
        #endregion

        #region Private methods
        void Start() => StaticType.Input.AddSubscriber(this);
        void OnDestroy() => StaticType.Input.RemoveSubscriber(this);
        #endregion
    }
}
