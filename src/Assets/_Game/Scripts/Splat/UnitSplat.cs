/*
 * Moves the player unit across a FieldSplat grid. Update reads a mouse drag in the editor or a
 * touch delta on a device, and CheckInput turns it into one of four direction names. Move asks the
 * field for the straight path in that direction and runs it cell by cell. Each cell is marked
 * ready with the field's key material, and cells that change play the cell effect and sound. The
 * session move counter goes up once per swipe. Only one path runs at a time, and the visible model
 * is rebuilt whenever the selected unit changes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CyreLor;
using CyreLor.ATTRIBUTES;

namespace CyreLor
{
    public class UnitSplat : MonoBehaviour
    {
        [SerializeField] private CellSplat currentCell;
        [SerializeField] private FieldSplat field;
        [SerializeField] private float speed = 10f;
        [SerializeField] private Transform modelRoot;
        [SerializeField] private GameObject model;
        [SerializeField] private Animator animator;

        /// <summary>
        /// An id of -1 in these three fields means no effect or sound is played.
        /// </summary>
        [SerializeField, EffectSelector] private int cellEffectId = -1;
        [SerializeField, EffectSelector] private int victoryEffectId = -1;
        [SoundMixerSelector(), SerializeField] private int cellSoundId = -1;

        /// <summary>
        /// Non-null while a path is running; Move uses it to ignore new swipes until the path ends.
        /// </summary>
        private Coroutine moveCoroutine;

        private DataLong dataMoves;
        private bool inputEnabled;
        private DataUnitsSplat dataUnits;
        private Vector2 input = Vector2.zero;

        void Start()
        {
            dataUnits = ExtensionsBase.GetDatas<DataUnitsSplat>(ReferenceType.Units);
            dataUnits.OnChangedCollection += OnChangeUnits;
            OnChangeUnits();
        }

        private void OnDestroy()
        {
            if (dataUnits != null)
            {
                dataUnits.OnChangedCollection -= OnChangeUnits;
            }
        }

        /// <summary>
        /// Destroys the previous model and creates the currently selected unit's prefab under
        /// modelRoot, at local position zero.
        /// </summary>
        private void OnChangeUnits()
        {
            if (model != null)
            {
                Destroy(model);
            }
            DataUnitSplat unit = dataUnits.Current;
            model = Instantiate(ExtensionsBase.Instance<IResourcesLoader>(StaticType.ResourcesLoader).Load<GameObject>(unit.Reference.Prefab));
            model.transform.SetParent(modelRoot);
            model.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Places the unit on the start cell, or on the nearest cell when the field has none, and
        /// marks that cell ready at once. The height becomes the cell's y plus 1, and FinalMove
        /// then snaps x and z. Input is not enabled here; GameControllerSplat does that on the
        /// GameMode page.
        /// </summary>
        public void StartGame(FieldSplat field)
        {
            if (dataMoves == null)
            {
                dataMoves = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.moves.session");
            }
            this.field = field;
            Debug.LogErrorFormat("{0} start game! Field: {1}", name.FormatString("color:green"), field.name.FormatString("color:cyan"));
            currentCell = field.GetStart() ?? field.GetNear(transform.position);
            currentCell.SetReady(field.KeyMaterial);
            transform.position = new Vector3(transform.position.x, currentCell.transform.position.y + 1f, transform.position.z);
            FinalMove(currentCell);
            modelRoot.eulerAngles = Vector3.zero;
        }

        public void EnableInput(bool value)
        {
            inputEnabled = value;
        }

        public void EndGame()
        {
            inputEnabled = false;
        }

        void Update()
        {
            if (!inputEnabled)
            {
                return;
            }
            // In the editor the mouse axes count only while the left button is held. On a device
            // the first touch's movement since the last frame is used.
            if (Application.isEditor)
            {
                if (Input.GetMouseButton(0))
                {
                    input = new Vector2(Input.GetAxis("Mouse_X"), Input.GetAxis("Mouse_Y"));
                }
                else
                {
                    input = Vector2.zero;
                }
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    input = touch.deltaPosition;
                }
                else
                {
                    input = Vector2.zero;
                }
            }
            CheckInput(input);
        }

        /// <summary>
        /// The larger absolute component picks the axis, and ties go to the vertical axis. For
        /// example, (3, -5) gives "down" because |3| &lt; |5| and y is negative, and (4, 4) gives
        /// "up". The names must match the link names from FieldSplat.Init.
        /// </summary>
        private void CheckInput(Vector2 input)
        {
            if (input.magnitude > 0)
            {
                if (Mathf.Abs(input.x) > Mathf.Abs(input.y))
                {
                    if (input.x > 0)
                    {
                        Move("right");
                    }
                    else
                    {
                        Move("left");
                    }
                }
                else
                {
                    if (input.y > 0)
                    {
                        Move("up");
                    }
                    else
                    {
                        Move("down");
                    }
                }
            }
        }

        /// <summary>
        /// The counter is increased once per path, however many cells the path crosses.
        /// </summary>
        private IEnumerator MovePath(List<CellSplat> path)
        {
            dataMoves.Increment(1);
            while (path.Count > 0)
            {
                CellSplat next = path[0];
                yield return StartCoroutine(MoveCoroutine(next));
                // Effects and sound play only when SetReady reports a change, so passing over a
                // cell that is already ready stays silent.
                if (next.SetReady(field.KeyMaterial))
                {
                    if (cellEffectId != -1)
                    {
                        ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(cellEffectId, next.transform.position + Vector3.up, Quaternion.identity);
                    }
                    if (cellSoundId != -1)
                    {
                        ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(cellSoundId);
                    }
                }
                // Once EndGame has turned input off, the rest of the path is dropped and the unit
                // stops on the cell it just reached.
                if (!inputEnabled)
                {
                    path.Clear();
                }
                else
                {
                    path.RemoveAt(0);
                }
            }

            ExtensionsBase.Instance<IVibrationSystem>(StaticType.VibrationSystem).Vibrate(50);
            model.transform.TweenScale(null, model.transform.localScale, model.transform.localScale + new Vector3(0.2f, 0f, -0.2f), 0.05f, TweenMode.PingPong, 1);

            // The victory effects play only when input was turned off during this path and a
            // victory effect is set.
            if (victoryEffectId != -1 && !inputEnabled)
            {
                PlayEffectsCompete();
            }
            // Clearing the handle last allows the next swipe only after the squash tween has
            // started.
            moveCoroutine = null;
        }

        public void PlayEffectsCompete()
        {
            ExtensionsBase.Instance<IVibrationSystem>(StaticType.VibrationSystem).Vibrate(300);
            ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(victoryEffectId, transform.position, Quaternion.identity);
            if (animator != null)
            {
                animator.SetTrigger("victory");
            }
        }

        /// <summary>
        /// The unit's height is kept while it moves. MoveTowards lands exactly on the target once
        /// the remaining distance fits in one step, so the loop ends. FinalMove then records the
        /// new current cell.
        /// </summary>
        private IEnumerator MoveCoroutine(CellSplat targetCell)
        {
            Vector3 position = transform.position;
            Vector3 target = targetCell.transform.position;
            target.y = position.y;
            while (Vector3.Distance(position, target) > 0)
            {
                position = Vector3.MoveTowards(position, target, Time.deltaTime * speed);
                transform.position = position;
                yield return null;
            }
            FinalMove(targetCell);
        }
        private void FinalMove(CellSplat targetCell)
        {
            Vector3 position = transform.position;
            Vector3 target = targetCell.transform.position;
            target.y = position.y;
            transform.position = target;
            currentCell = targetCell;
        }
        /// <summary>
        /// Starts the move without storing the coroutine handle, so the moveCoroutine check does
        /// not block it.
        /// </summary>
        private void Move(CellSplat targetCell)
        {
            StartCoroutine(MoveCoroutine(targetCell));
        }
        /// <summary>
        /// An empty path or a path already running makes the swipe do nothing. Otherwise the
        /// model's yaw is turned toward the last cell of the path on the horizontal plane before
        /// moving starts.
        /// </summary>
        private void Move(string direction)
        {
            List<CellSplat> path = field.GetPath(currentCell, direction);
            if (path.Count == 0)
            {
                return;
            }
            if (moveCoroutine != null)
            {
                return;
            }
            Vector3 look = path[path.Count - 1].transform.position - transform.position;
            look.y = 0;
            modelRoot.eulerAngles = new Vector3(0f, Vector3.forward.AngleSigned(look, Vector3.up), 0f);
            moveCoroutine = StartCoroutine(MovePath(path));
        }
    }
}
