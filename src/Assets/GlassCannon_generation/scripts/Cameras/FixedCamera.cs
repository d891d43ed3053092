/*
 * Drives a camera rig from touch or mouse input every frame: single-finger or left-button drags
 * yaw the rig or tilt swipeTransform, two-finger or two-button drags pan it horizontally, pinch or
 * scroll slides the child camera along its local z, and a tap inside the screen rect raycasts and
 * reports Cube or Field hits to the UI. Left and right arrow presses, received through the Input
 * subscription, step the rig down or up one unit in a coroutine. Update recomputes rect, then runs
 * rotation, zoom, movement and tap checks in that order. These steps coordinate through the shared
 * inMove, inZoom, checkInput and zoomInProcess flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class FixedCamera : MonoBehaviour, ISubscriber
    {
        public bool SwipeRotate { get => swipeRotate; set => swipeRotate = value; }

        [SerializeField] float movementSpeed = 50f;
        [SerializeField] float zoomSpeed = 50f;
        /// <summary>
        /// Holds the camera's local z; CheckZoom feeds new values into Set, and Move scales pan
        /// speed by its Percent.
        /// </summary>
        [SerializeField] Clamper zoomConstraints = new Clamper(20, 20, 90);
        [SerializeField] float upSpeed = 10f;
        [SerializeField] float rotationSpeed = 10f;
        [SerializeField] float swipeSpeed = 10f;
        /// <summary>
        /// Holds the pitch written to swipeTransform's local x angle by vertical drags when
        /// swipeRotate is on.
        /// </summary>
        [SerializeField] Clamper swipeConstraints = new Clamper(20, 40, 70);
        /// <summary>
        /// Maximum distance of the tap raycast in CheckInput.
        /// </summary>
        [SerializeField] float cast = 250;
        /// <summary>
        /// Layers the tap raycast may hit; a mask of 0 matches no layer, so taps register only once
        /// layers are set here.
        /// </summary>
        [SerializeField] LayerMask mask = 0;

        [SerializeField] Transform swipeTransform;
        [SerializeField] Camera camera;

        /// <summary>
        /// Any drag or pinch clears this so that the release ending it is not taken as a tap;
        /// GetRotation sets it back once input is idle.
        /// </summary>
        [SerializeField] bool checkInput = true;
        [SerializeField] bool swipeRotate = true;

        /// <summary>
        /// True while a rotate or pan drag is in progress; GetRotation uses it to hold off tap
        /// checks on the frame a drag ends.
        /// </summary>
        [SerializeField] bool inMove = false;
        [SerializeField] bool inZoom = false;

        Vector2 position = Vector2.zero;
        Rect rect;
        float oldDistance;
        Ray ray;
        RaycastHit hit;
        Coroutine moveCoroutine;
        Vector2 oldMousePosition;

        /// <summary>
        /// Result of the last two-finger CheckZoom; while it is true GetMovement is skipped, so a
        /// pinch that changes zoom does not also pan.
        /// </summary>
        bool zoomInProcess = false;

        public string Description { get; set; }

        /// <summary>
        /// Only a Press of the left or right arrow is handled, and it starts a one-unit step down
        /// or up through Move(int).
        /// </summary>
        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.Button)
            {
                if (parameters.Get<ButtonMode>(0) == ButtonMode.Press)
                {
                    var key = parameters.Get<ButtonKey>(0);
                    switch (key)
                    {
                        case ButtonKey.LeftArrow: Move(-1); break;
                        case ButtonKey.RightArrow: Move(1); break;
                    }
                }
            }
        }

        void Start()
        {
            // Subscribing to Input is what routes button messages to Reaction; SetZoom places the
            // camera at the clamper's starting value.
            this.AddSubscriber(StaticType.Input);
            SetZoom(zoomConstraints.current);

            Input.multiTouchEnabled = true;
        }

        void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.Input);
        }

        void Update()
        {
            // Tap and drag area: on a 1920x1080 screen x is 320 and y is 135, giving a rect at
            // (320,135) sized 1280x945, so the left and right sixths and the bottom eighth are
            // excluded. Screen sizes are integers, so the divisions truncate.
            float x = Screen.width / 6;
            float y = Screen.height / 8;
            rect = new Rect(x, y, Screen.width - x * 2, Screen.height - y);

            GetRotation();
            GetZoom();
            // GetZoom runs first so that a pinch which zoomed this frame can suppress panning.
            if (!zoomInProcess)
                GetMovement();
            // CheckInput runs last, after the drag handlers have had the chance to clear
            // checkInput for this frame.
            if (checkInput)
                CheckInput();
        }

        bool GetMovement()
        {
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount == 2)
                {
                    // Two touches average their frame deltas and negate them, so the rig moves
                    // opposite to the fingers' shared motion.
                    checkInput = false;
                    inMove = true;
                    var touch1 = Input.touches[0];
                    var touch2 = Input.touches[1];

                    var deltaPosition = (-(touch1.deltaPosition + touch2.deltaPosition) / 2.0f);
                    Vector3 direction = new Vector3(deltaPosition.x, 0, deltaPosition.y);
                    Move(direction);
                }
            }
            else
            {
                // On desktop, holding both buttons pans using the raw mouse axes scaled by 50.
                if (Input.GetMouseButton(0) && Input.GetMouseButton(1))
                {
                    checkInput = false;
                    inMove = true;
                    Vector3 direction = new Vector3(Input.GetAxis(Axis.Mouse_X.Name()),0 , Input.GetAxis(Axis.Mouse_Y.Name()));
                    Move(direction * 50);
                }
            }
            return true;
        }

        private void Move(Vector3 direction)
        {
            // The direction is taken from camera space, so forward follows the view; once y is
            // zeroed, a tilted camera loses part of its forward speed.
            Vector3 movement = camera.transform.TransformDirection(direction) * Time.deltaTime * movementSpeed;
            // The pan speed factor is 2 when Percent is 0 and 1 when Percent is 1, so speed
            // changes with zoom.
            movement *= (1f - 0.5f * zoomConstraints.Percent)*2f;
            movement.y = 0;
            this.transform.position += movement;
        }

        void GetRotation()
        {
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount == 1)
                {
                    var touch = Input.touches[0];
                    // Touches outside rect are ignored without changing any flags.
                    if (!rect.Contains(touch.position))
                        return;

                    if (CheckRotateAndMovement(touch.deltaPosition))
                    {
                        inMove = true;
                        checkInput = false;
                    }
                }
                else
                {
                    // When the single touch ends, the frame that clears inMove still keeps
                    // checkInput false, so lifting a finger after a drag is not counted as a tap;
                    // the next idle frame re-enables it.
                    if (inMove == true)
                    {
                        inMove = false;
                        checkInput = false;
                    }
                    else
                        checkInput = true;
                }
            }
            else
            {
                var mousePosition = (Vector2)Input.mousePosition;
                // Leaving rect returns before oldMousePosition is updated, so the stored position
                // stays at the last point inside rect.
                if (!rect.Contains(mousePosition))
                    return;

                // The left button alone rotates or tilts; both buttons together are handled as
                // panning in GetMovement.
                if (Input.GetMouseButton(0) && !Input.GetMouseButton(1))
                {
                    var delta = mousePosition - oldMousePosition;

                    if (CheckRotateAndMovement(delta))
                    {
                        inMove = true;
                        checkInput = false;
                    }
                }
                else
                {
                    if (inMove)
                    {
                        // inMove is cleared only on the left-button release frame, and checkInput
                        // stays false for that frame so CheckInput ignores that release.
                        if (Input.GetMouseButtonUp(0))
                            inMove = false;
                        checkInput = false;
                    }
                    else
                        checkInput = true;
                }
                oldMousePosition = mousePosition;
            }
        }

        void GetZoom()
        {
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount == 2)
                {
                    checkInput = false;
                    var touch1 = Input.touches[0];
                    var touch2 = Input.touches[1];
                    
                    float distance = Vector2.Distance(touch1.position, touch2.position);
                    // On the first pinch frame oldDistance is seeded with the current distance, so
                    // the first delta is 0 instead of a jump.
                    if (!inZoom) oldDistance = distance;

                    float delta = distance - oldDistance;

                    inZoom = true;
                    zoomInProcess = CheckZoom(delta);
                    oldDistance = distance;
                }
                else
                {
                    inZoom = false;
                }
            }
            else
            {
                // One scroll notch of 1 becomes 50, well above the 15 threshold in CheckZoom.
                float delta = Input.mouseScrollDelta.y * 50;
                if (CheckZoom(delta))
                    inZoom = true;
            }
        }

        bool CheckZoom(float delta)
        {
            // Deltas below 15 count as noise and leave zoom unchanged; otherwise, for example,
            // delta 50 with deltaTime 0.02 and zoomSpeed 50 adds 50 to current before Set.
            if (Mathf.Abs(delta) < 15)
                return false;

            zoomConstraints.Set(zoomConstraints.current + delta * Time.deltaTime * zoomSpeed);
            SetZoom(zoomConstraints.current);
            return true;
        }

        void SetZoom(float value)
        {
            // Only local z changes, so the camera slides along its parent's forward axis.
            Vector3 temp = camera.transform.localPosition;
            temp.z = value;
            camera.transform.localPosition = temp;
        }

        void SetSwipe(float angle)
        {
            // Only the local x angle is replaced, which tilts swipeTransform while keeping its yaw
            // and roll.
            Vector3 temp = swipeTransform.localEulerAngles;
            temp.x = angle;
            swipeTransform.localEulerAngles = temp;
        }

        /// <summary>
        /// Returns true for any delta of at least 0.1, even when no step results, and GetRotation
        /// then marks the drag as active.
        /// </summary>
        bool CheckRotateAndMovement(Vector2 delta)
        {
            if (delta.magnitude < 0.1f)
                return false;

            // The dominant axis decides: horizontal deltas yaw this transform, and vertical ones
            // tilt through swipeConstraints or, with swipeRotate off, trigger steps.
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                Vector3 rotation = transform.localEulerAngles;
                rotation.y += delta.x * Time.deltaTime * rotationSpeed;
                transform.localEulerAngles = rotation;
            }
            else
            {
                if (swipeRotate)
                {
                    swipeConstraints.Set(swipeConstraints.current + delta.y * Time.deltaTime * swipeSpeed);
                    SetSwipe(swipeConstraints.current);
                }
                else
                {
                    // A step needs a single-frame vertical delta above one eighth of screen
                    // height, for example more than 135 pixels on a 1080-pixel screen.
                    if (delta.y > Screen.height / 8)
                        Move(1);
                    if (delta.y < -(Screen.height / 8))
                        Move(-1);
                }
            }
            return true;
        }

        void Move(int direction)
        {
            // While a step coroutine is running, further step requests are dropped.
            if (moveCoroutine == null)
                moveCoroutine = StartCoroutine(MoveCoroutine(direction));
        }

        IEnumerator MoveCoroutine(int direction)
        {
            var localPostion = transform.localPosition;
            // Downward steps are refused while local y is below 1.
            if (direction < 0 && localPostion.y < 1)
            {
                yield return null; // StartCoroutine sets moveCoroutine when this first yields: clear it after that
                moveCoroutine = null;
                yield break;
            }

            var target = localPostion + Vector3.up * direction;
            while (Vector3.Distance(localPostion, target) > 0.05f)
            {
                // Each frame covers the upSpeed*deltaTime fraction of the remaining distance, for
                // example 10*0.016 = 16%, until within 0.05; then the position snaps to target.
                localPostion = Vector3.Slerp(localPostion, target, upSpeed * Time.deltaTime);
                transform.localPosition = localPostion;
                yield return null;
            }
            transform.localPosition = target;
            moveCoroutine = null;

            // UI is told the step direction only after the rig reaches the target.
            StaticType.UI.Reaction(Message.Movement, direction);
        }

        void CheckInput()
        {
            bool tag = false;

            if (Application.isMobilePlatform)
            {
                // On mobile only a single touch ending counts as a tap; on desktop it is the
                // left-button release.
                if (Input.touchCount == 1)
                {
                    var touch = Input.touches[0];
                    if (touch.phase == TouchPhase.Ended)
                    {
                        tag = true;
                        position = touch.position;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0))
                {
                    position = (Vector2)Input.mousePosition;
                    tag = true;
                }
            }

            if (tag)
            {
                if (!rect.Contains(position))
                    return;

                ray = camera.ScreenPointToRay(position);
                if (Physics.Raycast(ray, out hit, cast, mask))
                {
                    // Hits are passed to UI with the world point and the collider's GameObject,
                    // and only for Cube or Field tags.
                    if (hit.transform.CompareTag(Tags.Cube.Name()) || 
                        hit.transform.CompareTag(Tags.Field.Name()))
                    {
                        StaticType.UI.Reaction(Message.Hit, hit.point, hit.collider.gameObject);
                    }
                }
            }
        }

        void OnDrawGizmos()
        {
            // Draws the ray and hit stored by the last tap check.
            Debug.DrawLine(ray.origin, hit.point, Color.yellow);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(hit.point, 0.15f);
        }

    }
}
