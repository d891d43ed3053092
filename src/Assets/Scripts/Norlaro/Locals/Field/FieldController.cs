/*
 * Places and removes blocks on a grid at the controller's current height, and reuses removed
 * blocks from a pool keyed by prefab path. A Hit message either returns a tagged cube to the pool
 * or places a block at a hit point. Placing onto an occupied cell removes that cube instead.
 * Movement messages shift the controller vertically and change the current stage, and the Use
 * button toggles whether cubes outside the current stage are drawn half transparent. Placed cubes
 * are tracked in a flat list for position lookups and per stage for recolouring. CreateBlock needs
 * dataCubes, which is only set by a ProfileLoaded message.
 */
using UnityEngine;
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;

namespace CyreLor.CRAFT
{
    public class FieldController : StaticBehaviour, IFieldController
    {
        [SerializeField]
        private Vector3 startPosition = new Vector3(0.5f, 0f , 0.5f);
        [SerializeField]
        private GameObject plane;
        /// <summary>
        /// Grid cell size used by GetPosition to snap hit points.
        /// </summary>
        [SerializeField]
        private float size = 1f;
        /// <summary>
        /// Running sum of Movement steps, used as the key into cubesByStages.
        /// </summary>
        private int stage = 0;
        /// <summary>
        /// When true, cubes on stages other than the current one are tinted half transparent.
        /// </summary>
        private bool transparent = true;


        private DataCubes dataCubes;
        /// <summary>
        /// Cubes placed on each stage, used only for recolouring. The Field list is used for
        /// position lookups.
        /// </summary>
        private Dictionary<int, List<GameObject>> cubesByStages = new Dictionary<int, List<GameObject>>();

        private List<GameObject> field;
        private List<GameObject> Field
        {
            get
            {
                if (field == null)
                {
                    field = new List<GameObject>();
                }
                return field;
            }
        }

        /// <summary>
        /// Inactive cubes waiting for reuse, keyed by GameObject name. GetBlock sets that name to
        /// the prefab path, so a key always matches a path.
        /// </summary>
        private Dictionary<string, List<GameObject>> pull;
        private Dictionary<string, List<GameObject>> Pull
        {
            get
            {
                if (pull == null)
                {
                    pull = new Dictionary<string, List<GameObject>>();
                }
                return pull;
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.Hit:
                    // Parameter 0 is read as a GameObject first. If it is not a cube, the same
                    // parameter is read again as a Vector3 hit point.
                    GameObject cubeInstance = parameters.Get<GameObject>(0);
                    if (cubeInstance != null && cubeInstance.tag == "Cube")
                    {
                        PutIntoPull(cubeInstance);
                    }
                    else
                    {
                        CreateBlock(parameters.Get<Vector3>(0));
                    }
                    break;
                case Message.ProfileLoaded:
                    dataCubes = ExtensionsBase.GetDatas<DataCubes>(ReferenceType.Cubes);
                    break;
                case Message.Movement:
                    // The controller rises by the step count in world units, independent of size.
                    transform.position += Vector3.up *
                        parameters.Get<int>(0);
                    // For example, with stage 2 and a step of +1, stage 2 cubes become white at
                    // alpha 0.5 if transparent is on. Then the stage 3 cubes are made opaque
                    // white.
                    if (transparent && cubesByStages.TryGetValue(stage, out var oldList))
                    {
                        Color oldColor = Color.white;
                        oldColor.a = 0.5f;
                        foreach (var cubeOld in oldList)
                        {
                            cubeOld.GetComponentInChildren<Renderer>().material.color = oldColor;
                        }
                    }
                    stage += parameters.Get<int>(0);
                    if (cubesByStages.TryGetValue(stage, out var list))
                    {
                        Color color = Color.white;
                        foreach (var cube in list)
                        {
                            cube.GetComponentInChildren<Renderer>().material.color = color;
                        }
                    }
                    break;
                case Message.Button:
                    if (parameters.Get<ButtonMode>(0) == ButtonMode.Up)
                    {
                        switch (parameters.Get<ButtonKey>(0))
                        {
                            case ButtonKey.Use:
                                // The new alpha is applied to every stage except the current one,
                                // which stays opaque.
                                transparent = !transparent;
                                Color color = Color.white;
                                color.a = transparent ? 0.5f : 1f;


                                foreach (var item in cubesByStages)
                                {
                                    foreach (var cube in item.Value)
                                    {
                                        if (item.Key != stage)
                                        {
                                            cube.GetComponentInChildren<Renderer>().material.color = color;
                                        }
                                    }
                                }
                                break;
                            case ButtonKey.Tab:
                                if (plane != null)
                                {
                                    // Toggles the optional plane object on and off.
                                    plane.SetActive(!plane.activeSelf);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
            }
        }

        private void Start()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            ExtensionsBase.AddSubscriber(StaticType.Input, this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            ExtensionsBase.RemoveSubscriber(StaticType.Input, this);
        }


        /// <summary>
        /// Snaps x and z down to the grid cell below them. The int cast truncates toward zero, so
        /// negative values are moved down one more cell. For example, with size 1, x = -0.3 becomes
        /// 0 and then -1, while x = -1.0 stays -1. y is only truncated, without that correction.
        /// </summary>
        private Vector3 GetPosition(Vector3 position)
        {
            float newX = size * (int)(position.x / size);
            if (position.x < 0f && newX > position.x)
            {
                newX -= size;
            }

            float newY = size * (int)(position.y / size);

            float newZ = size * (int)(position.z / size);
            if (position.z < 0f && newZ > position.z)
            {
                newZ -= size;
            }

            position.Set(newX, newY, newZ);
            return position;
        }

        private void PutIntoPull(GameObject cubeInstance)
        {
            // Cubes one unit or more above or below the controller are ignored, so only the
            // current layer can be edited.
            if (Mathf.Abs(cubeInstance.transform.position.y - transform.position.y) >= 1f)
            {
                return;
            }
            var key = cubeInstance.name;
            if (!Pull.TryGetValue(key, out var list))
            {
                list = new List<GameObject>();
                Pull[key] = list;
            }
            Pull[key].Add(cubeInstance);
            cubeInstance.SetActive(false);
            Field.Remove(cubeInstance);
            // The colour is reset to opaque white so a reused cube does not keep an old stage's
            // tint.
            cubeInstance.GetComponentInChildren<Renderer>(true).material.color = Color.white;
            // The cube is only removed from the current stage's list. A cube filed under another
            // stage stays in that list.
            if (cubesByStages.TryGetValue(stage, out list))
            {
                list.Remove(cubeInstance);
            }
        }

        /// <summary>
        /// Takes the oldest pooled instance for the path if one exists. Otherwise it loads and
        /// instantiates the prefab, named by its path so PutIntoPull can file it later.
        /// </summary>
        private GameObject GetBlock(string path)
        {
            List<GameObject> list = null;
            GameObject result = null;
            if (Pull.TryGetValue(path, out list) && list.Count > 0)
            {
                result = list[0];
                list.RemoveAt(0);
            }
            else
            {
                result = GameObject.Instantiate(ResourcesLoader.Load<GameObject>(path));
                result.name = path;
            }
            return result;
        }

        /// <summary>
        /// Scans the Field list in order and matches any cube within 0.1 units of the snapped
        /// position. The cost grows with the number of placed cubes.
        /// </summary>
        private bool TryGetValue(Vector3 key, out GameObject result)
        {
            result = null;
            foreach (var item in Field)
            {
                if (Vector3.Distance(item.transform.position, key) < 0.1f)
                {
                    result = item;
                    return true;
                }
            }
            return false;
        }

        public void CreateBlock(Vector3 position)
        {
            if (Mathf.Abs(position.y - transform.position.y) >= 1f)
            {
                return;
            }
            var newPosition = GetPosition(position);
            // Placing onto an occupied cell removes the cube there, so repeated hits on one cell
            // toggle it.
            if (TryGetValue(newPosition, out var result))
            {
                PutIntoPull(result);
                return;
            }
            // The prefab path comes from the current entry of dataCubes, which the ProfileLoaded
            // message fills.
            result = GetBlock(dataCubes.Current.Prefab);
            result.SetActive(true);
            result.transform.position = newPosition;
           
            Field.Add(result);

            List<GameObject> list = null;
            // The new cube is filed under the current stage, so later Movement and Use recolouring
            // finds it.
            if (!cubesByStages.TryGetValue(stage, out list))
            {
                list = new List<GameObject>();
                cubesByStages[stage] = list;
            }
            list.Add(result);
        }
    }
}
