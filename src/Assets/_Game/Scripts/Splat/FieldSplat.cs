/*
 * Holds one puzzle level made of CellSplat cells. Init collects the child cells and links each one
 * to its orthogonal neighbours under the names "up", "down", "left" and "right". GetPath then
 * follows those links in a straight line for the unit's moves. On Awake the key cells are
 * registered, the session move counter is reset and the level is started. Each key cell that
 * raises OnChange is crossed off the list. When none remain, the result is reported with the move
 * count and GameController.EndGame is called, so GameController has to be assigned by then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class FieldSplat : MonoBehaviour
    {
        public Transform CameraPosition
        {
            get
            {
                if (cameraPosition == null)
                {
                    cameraPosition = transform.Find("Camera Position");
                }
                return cameraPosition;
            }
        }
        [SerializeField] private Material keyMaterial;
        [SerializeField] private CellSplat[] cells;
        /// <summary>
        /// Largest centre distance at which two cells are linked. With cells 1 unit apart, 1.01
        /// reaches the orthogonal cells but not the diagonal ones, which are about 1.41 away.
        /// </summary>
        [SerializeField] private float size = 1.01f;
        [SerializeField] private Transform cameraPosition;

        [SerializeField] private Color debugColor = Color.cyan;

        /// <summary>
        /// Key cells that have not raised OnChange yet; the level ends when this list is empty.
        /// </summary>
        private List<CellSplat> keyCells;

        public GameControllerSplat GameController { get; set; }

        public Material KeyMaterial => keyMaterial;

        /// <summary>
        /// Awake runs during Instantiate, so the key cells are taken from the serialized cells
        /// array before Init fills that array again.
        /// </summary>
        private void Awake()
        {
            StartGame();
        }

        private DataLevels dataLevels;
        private DataLong moves;

        private void StartGame()
        {
            keyCells = new List<CellSplat>();
            for (int i = 0; i < cells.Length; i++)
            {
                CellSplat item = cells[i];
                if (item.Type == CellSplatType.Key)
                {
                    keyCells.Add(item);
                    item.OnChange += OnChangeCell;
                }
            }
            dataLevels = ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes);
            moves = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.moves.session");
            // The session move counter starts at zero for every level; UnitSplat adds one per
            // swipe.
            moves.Set(0);
            dataLevels.StartLevel();
        }

        private void OnDestroy()
        {
            for (int i = 0; i < cells.Length; i++)
            {
                CellSplat item = cells[i];
                if (item.Type == CellSplatType.Key)
                {
                    item.OnChange -= OnChangeCell;
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops a cell that changes again from being counted again. The Count check
        /// only runs after a removal, so a field with no key cells never ends through this path.
        /// </summary>
        private void OnChangeCell(CellSplat cell)
        {
            keyCells.Remove(cell);
            cell.OnChange -= OnChangeCell;
            if (keyCells.Count == 0)
            {
                EndGame();
            }
        }

        public void EndGame()
        {
            dataLevels.EndLevel(false, moves.Value);
            GameController.EndGame();
        }


        /// <summary>
        /// Rebuilds every cell's neighbour list from scratch, comparing each pair of cells (n²
        /// checks). A pair is linked only when the two cells are within size of each other and line
        /// up on x or on z within 0.1. For example, a cell at (0,0,1) and another at (0,0,0) have
        /// equal x and a positive z difference, so the second cell becomes the first one's "up"
        /// neighbour. The reverse link is created on the other pass of the loop, as "down".
        /// </summary>
        public void Init()
        {
            cells = GetComponentsInChildren<CellSplat>();
            if (cameraPosition == null)
            {
                cameraPosition = transform.Find("Camera Position");
            }
            foreach (CellSplat item in cells)
            {
                item.NeightBours.Clear();
                foreach (CellSplat item2 in cells)
                {
                    if (item != item2)
                    {
                        if (Vector3.Distance(item.transform.position, item2.transform.position) <= size)
                        {
                            string text = "";
                            if (Mathf.Abs(item.transform.position.x - item2.transform.position.x) < 0.1f)
                            {
                                if (item.transform.position.z - item2.transform.position.z > 0.0f)
                                {
                                    text = "up";
                                }
                                else
                                {
                                    text = "down";
                                }
                            }
                            else if (Mathf.Abs(item.transform.position.z - item2.transform.position.z) < 0.1f)
                            {
                                if (item.transform.position.x - item2.transform.position.x > 0.0f)
                                {
                                    text = "right";
                                }
                                else
                                {
                                    text = "left";
                                }
                            }
                            // Cells that are close but not aligned on either axis get no link.
                            if (!text.IsNullOrEmpty())
                            {
                                item.NeightBours.Add(new CellNeightBour(text, item2));
                            }
                        }
                    }
                }
            }
        }
        private void OnDrawGizmos()
        {
            foreach (CellSplat item in cells)
            {
                item.DrawGizmos(debugColor);
            }
        }

        /// <summary>
        /// Returns the first cell marked as the start, or null when there is none.
        /// </summary>
        public CellSplat GetStart()
        {
            foreach (CellSplat item in cells)
            {
                if (item.IsStart)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan over all cells. On a tie the earlier cell wins, and an empty cells array
        /// gives null.
        /// </summary>
        public CellSplat GetNear(Vector3 position)
        {
            float minDist = float.PositiveInfinity;
            CellSplat nearCell = null;
            foreach (CellSplat item in cells)
            {
                float dist = Vector3.Distance(position, item.transform.position);
                if (dist < minDist)
                {
                    minDist = dist;
                    nearCell = item;
                }
            }
            return nearCell;
        }

        public List<CellSplat> GetPath(Vector3 position, string direction)
        {
            return GetPath(GetNear(position), direction);
        }
        /// <summary>
        /// Repeats the same direction from cell to cell until a cell has no link that way. The
        /// result leaves out the starting cell and is empty when the first step is already blocked.
        /// </summary>
        public List<CellSplat> GetPath(CellSplat current, string direction)
        {
            List<CellSplat> result = new List<CellSplat>();
            CellSplat cell = current;
            CellNeightBour next = null;
            while (cell.NeightboursDict.TryGetValue(direction, out next))
            {
                cell = next.Cell;
                result.Add(cell);
            }
            return result;
        }
    }
}
