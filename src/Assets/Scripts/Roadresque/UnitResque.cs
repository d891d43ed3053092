/*
 * Represents a vehicle or traffic unit. When placed, it snaps onto the ground. It swaps its visual
 * model under a parent and sets layers according to whether it is the player. It reports progress
 * as a share of distance covered. Callers subscribe to OnEndMove to learn whether the unit
 * finished its way.
 */
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class UnitResque : MonoBehaviourBase
    {
        [SerializeField] private GameObject model;
        [SerializeField] private Transform modelParent;

        private Clamper speed = new Clamper(10, 10, 10);
        [SerializeField] private bool canMove;
        new Rigidbody rigidbody;
        float fullDistance;
        float currentDistance;

        public System.Action<UnitResque, bool> OnEndMove { get; set; }
        public System.Action<float> OnMove { get; set; }

        /// <summary>
        /// Computed as one minus remaining over full distance, clamped to 0..1, and 0 when no full
        /// distance is set: a full distance of 200 with 50 remaining gives 0.75.
        /// </summary>
        public float DistancePercent
        {
            get
            {
                if (fullDistance == 0) { return 0; }
                return Mathf.Clamp01(1 - currentDistance / fullDistance);
            }
        }

        public CameraSystemResque Camera { get; set; }
        public LevelResque Level { get; set; }
        public bool IsMe { get; set; }
        public bool CanMove
        {
            get => canMove;
            set
            {
                canMove = value;
            }
        }

        public void SetPosition(Vector3 pos)
        {// set raycast to close ground
            RaycastHit hit;
            // Casts down from 5 units above the point for up to 100 units on the Default layer and
            // lifts the hit 0.05 up; on a miss, the point is used unchanged.
            if (Physics.Raycast(pos + Vector3.up * 5, Vector3.down, out hit, 100, LayerMask.GetMask("Default")))
            {
                pos = hit.point + Vector3.up * 0.05f;
            }
            transform.position = pos;
        }

        public void Init(bool isMe)
        {
            IsMe = isMe;
        }

        public void Revive()
        {
        }

        public void StartGame()
        {
        }

        public void SetSpeed(Clamper speed)
        {
            this.speed = speed;
        }
        public void SetModel(GameObject newModel)
        {
            if (newModel == null)
            {
                return;
            }
            if (model != null)
            {
                Destroy(model);
            }
            model = newModel;
            newModel.transform.SetParent(modelParent);
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localRotation = Quaternion.identity;
            // The shadow child is re-layered after this, so its Garage layer is the one that
            // stays.
            gameObject.SetLayer(IsMe ? LayerMask.NameToLayer("UnitPlayer") : LayerMask.NameToLayer("UnitOther"));
            var shadow = newModel.transform.Find("shadow");
            if (shadow != null)
            {
                shadow.gameObject.SetLayer(LayerMask.NameToLayer("Garage"));
            }
        }

        public void Crash()
        {
        }

        private void Move()
        {
            Vector3 movement;
            movement = transform.forward;
            movement.y = 0;

            // The explicit float conversion of the speed clamper gives the step length; Y is
            // zeroed so that a tilted unit is not lifted or sunk.
            rigidbody.MovePosition(transform.position + movement * (float)speed);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Collider"))
            {
                Stop();
            }
        }

        private void Stop()
        {
        }
    }
}
