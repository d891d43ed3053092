/*
 * Top-down camera rig that follows a target transform. Input axes shift the point it looks at, and
 * a UI page changes its framing. Reaction takes UI messages: a new target, input axes, page
 * changes that set the culling mask, tilt, yaw and zoom, zoom requests and mode cycling. Update
 * eases the rig toward the target plus the axis offset. In shop-like pages it only allows touch
 * rotation. Zoom runs as one coroutine at a time, in orthographic or perspective form depending on
 * the camera's projection at the moment of the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class TopDownCamera : CameraBehaviour
    {
        [SerializeField] private float speed = 10;
        [SerializeField] private float rotationSpeed = 50;
        [SerializeField] private float offset = 2.5f;
        [SerializeField] private Transform target = null;

        /// <summary>
        /// The perspective range drives the camera's local Z; the orthographic range drives
        /// orthographicSize.
        /// </summary>
        [SerializeField] private Clamper zoomConstraints = new Clamper(-30, -18, -18);
        [SerializeField] private Clamper zoomOrtographic = new Clamper(10, 10, 30);
        [SerializeField] private CameraMode defaultMode = CameraMode.Ortographic45;
        [SerializeField] private LayerMask mainCullingMask = ~0;
        [SerializeField] private LayerMask shopCullingMask = ~0;
        /// <summary>
        /// Start replaces this with the top half of the screen; pixel coordinates start at the
        /// bottom left.
        /// </summary>
        [SerializeField] private Rect rectInput;
        [SerializeField] private float shopZoom = -0.34f;
        [SerializeField] private float effectsZoom = -0.34f;
        [SerializeField] private float shopY = -1.3f;

        private Vector2 axisLeft;
        private Vector2 axisRight;

        private Vector3 axisDelta;
        private Vector3 point;
        private Vector3 additional;

        /// <summary>
        /// When returning to Base or Main in an orthographic mode, one of these is added to the
        /// yaw, so the view faces one of four random directions.
        /// </summary>
        float[] randomY = {90, -90, 180, 0};

        private CameraMode mode;
        private Coroutine coroutine;
        private Vector3 eulerAngles;
        private float axisX;
        private float axisY;

        private bool inShop;

        Page page = Page.Base;

        /// <summary>
        /// Cycles Perspective to Ortographic90 to Ortographic45 and back to Perspective; any other
        /// value also goes to Perspective.
        /// </summary>
        private void SwitchMode()
        {
            CameraMode newMode = mode == CameraMode.Perspective ? CameraMode.Ortographic90 :
                mode == CameraMode.Ortographic90 ? CameraMode.Ortographic45 : CameraMode.Perspective;
            ChangeMode(newMode);
        }

        /// <summary>
        /// The camera must have a parent transform, because pitch is set on that parent while yaw
        /// is set on this rig.
        /// </summary>
        private void ChangeMode(CameraMode mode)
        {
            Camera.orthographic = mode != CameraMode.Perspective;
            if (Camera.orthographic)
            {
                eulerAngles = new Vector3(0, mode == CameraMode.Ortographic45 ? 135 : 0, 0);
                transform.eulerAngles = eulerAngles;
                // A negative near plane keeps objects behind the orthographic camera visible.
                Camera.nearClipPlane = -100;
                Camera.transform.parent.localEulerAngles = new Vector3(45,0,0);
            }
            else
            {
                Camera.nearClipPlane = 0.01f;
                eulerAngles = Vector3.zero;
                transform.eulerAngles = eulerAngles;
                Camera.transform.parent.localEulerAngles = new Vector3(50,0,0);
            }
            // The parameter hides the field, so the mode is stored only at the end.
            this.mode = mode;
        }

        /// <summary>
        /// Moves the rig onto the target at once instead of easing. A null target leaves the
        /// position as it is, and Update then does nothing.
        /// </summary>
        public override void SetTarget(Transform target)
        {
            base.SetTarget(target);
            this.target = target;
            if (target != null)
            {
                transform.position = target.position;
            }
        }

        protected override Ray GetRay()
        {
            var point = Input.mousePosition;
            return Camera.ScreenPointToRay(point);
        }

        protected override void Start()
        {
            base.Start();
            instance = this;
            if (transform == null)
            {
                Debug.LogError("SET transform!!!", this);
                return;
            }

            if (StaticType.GameManager.Instance<IGameManager>() != null)
            {
                SetTarget(StaticType.GameManager.Instance<IGameManager>().CurrentTransform);
            }

            StaticType.UI.AddSubscriber(this);
            // SetZoom picks its coroutine from the projection the camera has before ChangeMode
            // applies defaultMode.
            SetZoom(0);
            ChangeMode(defaultMode);
            rectInput = new Rect(0, Screen.height * 0.5f, Screen.width, Screen.height * 0.5f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.Input.RemoveSubscriber(this);
            StaticType.UI.RemoveSubscriber(this);
        }

        private void Update()
        {
            if (transform == null)
            {
                return;
            }

            if (target == null)
            {
                return;
            }

            // Shop-like pages stop the follow. A horizontal drag of the first touch inside
            // rectInput turns the yaw instead.
            if (inShop)
            {
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    if (rectInput.Contains(touch.position))
                    {
                        // Example: a 10 px drag, deltaTime 0.02 and rotationSpeed 50 add 10
                        // degrees of yaw.
                        eulerAngles.y += touch.deltaPosition.x * Time.deltaTime * rotationSpeed;
                        transform.eulerAngles = eulerAngles;
                    }
                }
                return;
            }
            // Only the left axis is normalized. Both are added on the XZ plane, turned by the
            // current yaw and scaled by offset. Example: left (0,1), right zero, yaw 0 gives
            // target plus (0, 0, 2.5).
            axisLeft.Normalize();
            axisDelta.Set(axisLeft.x + axisRight.x, 0, axisLeft.y + axisRight.y);
            additional = Quaternion.Euler(0,eulerAngles.y,0) * axisDelta;
            point = target.position + additional * offset;

            // Vector3.Slerp clamps t to 1, so at speed 10 a frame longer than 0.1 s lands on the
            // point.
            transform.position = Vector3.Slerp(transform.position, point, Time.deltaTime * speed);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawSphere(point, 0.5f);
        }

        public override void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Choose:
                    SetTarget(parameters.Get<Transform>(0));
                    break;
                case Message.Axis:
                    var axis = parameters.Get<Dictionary<int, float>>(0);
                        
                    // TryGetValue writes 0 when a key is missing, so a missing axis reads as zero.
                    axis.TryGetValue(0, out axisX);
                    axis.TryGetValue(1, out axisY);

                    // On the Battle page an all-zero left input is ignored and the last direction
                    // is kept; elsewhere zero resets it. The right axis is always overwritten.
                    if (axisX != 0 || axisY != 0 || page != Page.Battle)
                    {
                        axisLeft.x = axisX;
                        axisLeft.y = axisY;
                    }

                    axis.TryGetValue(2, out axisRight.x);
                    axis.TryGetValue(3, out axisRight.y);

                    break;
                case Message.SetPage:
                    page = parameters.Get<Page>(0);
                    inShop = (page == Page.Shop) || (page == Page.Equipment) || (page == Page.Inventory) || (page == Page.CloakRoom);
                    Camera.cullingMask = inShop ? shopCullingMask : mainCullingMask;
                    switch (page)
                    {
                        case Page.Base:
                        case Page.Main:
                            Camera.transform.localPosition = Vector3.zero;
                            SetZoom(0);

                            Camera.transform.parent.localEulerAngles = new Vector3(45,0,0);
                            if(Camera.orthographic)
                            {
                                // The base yaw matches ChangeMode, then a random quarter turn from
                                // randomY is added.
                                eulerAngles = new Vector3(0, mode == CameraMode.Ortographic45 ? 135 : 0, 0);
                                eulerAngles += new Vector3(0, randomY.RandomElement(), 0);
                                transform.eulerAngles = eulerAngles;
                            }
                            else
                            {
                                eulerAngles = Vector3.zero;
                                transform.eulerAngles = eulerAngles;
                            }
                            break;
                        case Page.Shop:
                        case Page.Equipment:
                        case Page.Inventory:
                        case Page.CloakRoom:
                            // Shop uses shopZoom; Equipment, Inventory and CloakRoom use
                            // effectsZoom.
                            SetZoom(page == Page.Shop ? shopZoom : effectsZoom);
                            Camera.transform.parent.localEulerAngles = new Vector3(25,0,0);
                            Camera.transform.localPosition = Vector3.up * shopY;
                            if(Camera.orthographic)
                            {
                                // Shop pages face yaw 180 in Ortographic45 mode instead of 135,
                                // with no random turn.
                                eulerAngles = new Vector3(0, mode == CameraMode.Ortographic45 ? 180 : 0, 0);
                                transform.eulerAngles = eulerAngles;
                            }
                            else
                            {
                                eulerAngles = Vector3.zero;
                                transform.eulerAngles = eulerAngles;
                            }
                            break;
                    }
                    break;
                case Message.Zoom:
                    var value = parameters.Get<float>(0);
                    SetZoom(value);
                    break;
                case Message.SwitchCamera:
                    SwitchMode();
                    break;
            }
        }

        /// <summary>
        /// -1 means no ZoomPercent event has been sent yet.
        /// </summary>
        private float oldPercent = -1;

        /// <summary>
        /// Stops a running zoom so two coroutines never drive the same value.
        /// </summary>
        private void SetZoom(float percent)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }

            if (Camera.orthographic)
            {
                coroutine = StartCoroutine(SetZoomOrtographic(percent));
            }
            else
            {
                coroutine = StartCoroutine(SetZoomPerspective(percent));
            }

            // Sends ZoomPercent only when the value crosses 0.5: false above it, true at or below.
            // oldPercent changes only when an event is sent. Example: calls with 0 then 0.8 send
            // true, then false; a later 0.9 sends nothing.
            if (percent > 0.5f)
            {
                if (oldPercent <= 0.5f || oldPercent == -1)
                {
                    oldPercent = percent;
                    Event(Message.ZoomPercent, false);
                }
            }
            else if (oldPercent > 0.5f || oldPercent == -1)
            {
                oldPercent = percent;
                Event(Message.ZoomPercent, true);
            }
        }

        private IEnumerator SetZoomOrtographic(float percent)
        {
            var target = zoomOrtographic.GetPercent(percent);

            // Eases current toward the target by deltaTime*2 each frame until within 0.01, then
            // snaps. Example: size 10 toward 30 at deltaTime 0.02 becomes 10.8 after one frame.
            while (Mathf.Abs(zoomOrtographic.current - target) > 0.01f)
            {
                zoomOrtographic.current = Mathf.Lerp(zoomOrtographic.current, target, Time.deltaTime * 2);
                Camera.orthographicSize = zoomOrtographic.current;
                yield return null;
            }

            zoomOrtographic.current = target;
            Camera.orthographicSize = zoomOrtographic.current;
        }

        private IEnumerator SetZoomPerspective(float percent)
        {
            var target = zoomConstraints.GetPercent(percent);

            while (Mathf.Abs(zoomConstraints.current - target) > 0.01f)
            {
                zoomConstraints.current = Mathf.Lerp(zoomConstraints.current, target, Time.deltaTime * 2);

                // The local position is rebuilt as (0, 0, GetPercent(percent)) each frame and
                // after the loop, so X and Y are reset to 0. The easing current sets only how long
                // the loop runs.
                Camera.transform.localPosition = new Vector3(0, 0, zoomConstraints.GetPercent(percent));
                yield return null;
            }

            zoomConstraints.current = target;
            Camera.transform.localPosition = new Vector3(0, 0, zoomConstraints.GetPercent(percent));
        }
    }   
}
