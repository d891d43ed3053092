/*
 * Grid cell of a splat level, which also runs in the editor. It holds a cell type, a start flag
 * and a serialized list of neighbours, and offers a lookup of those neighbours by direction that
 * is built once. SetReady marks a Key cell the first time it is called, repaints it and fires
 * OnChange. DrawGizmos draws a line to each neighbour. In edit mode only, Update moves the
 * object's layer: Key cells leave "KeyCell" for "Default", and other cells leave "Default" for
 * "KeyCell".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    [ExecuteInEditMode]
    public class CellSplat : MonoBehaviour
    {
        [SerializeField] private CellSplatType                      type;
        /// <summary>
        /// Filled lazily from GetComponent by the Renderer property when it is not assigned in the
        /// inspector.
        /// </summary>
        [SerializeField] private Renderer                           renderer;
        [SerializeField] private bool                               isStart;

        [SerializeField] private List<CellNeightBour>               neightbours = new List<CellNeightBour>();
        /// <summary>
        /// Callback fired each time SetMarked runs; it receives this cell.
        /// </summary>
        public Action<CellSplat> OnChange { get; set; }
        
        private Renderer Renderer
        {
            get
            {
                if (this.renderer == null)
                {
                    this.renderer = this.GetComponent<Renderer>();
                }
                return this.renderer;
            }
        }


        /// <summary>
        /// Cache for NeightboursDict; it stays null until the property is first read.
        /// </summary>
        public Dictionary<string, CellNeightBour> neightboursDict; 
        
        public bool Marked {get;set;}
        
        public void SetMarked()
        {
            // Fires OnChange on every call, even if the cell was already marked.
            this.Marked = true;

            if (this.OnChange != null)
            {
                this.OnChange(this);
            }
        }
        
        public CellSplatType Type
        {
            get { return this.type; }
        }

        public bool IsStart
        {
            get { return this.isStart; }
        }

        public List<CellNeightBour> NeightBours
        {
            get { return this.neightbours; }
        }

        public Dictionary<string, CellNeightBour> NeightboursDict
        {
            get
            {
                // Built only once, so neighbours added to the list afterwards do not appear. If
                // two entries share a direction, the later one wins.
                if (this.neightboursDict == null)
                {
                    this.neightboursDict = new Dictionary<string, CellNeightBour>();

                    foreach (var kNeightBour in this.neightbours)
                    {
                        this.neightboursDict[kNeightBour.Direction] = kNeightBour;
                    }
                }
                return this.neightboursDict;
            }
        }
        
        public bool SetReady(Material mat)
        {
            // Returns true only on the first call for an unmarked Key cell. Later calls, and cells
            // of any other type, change nothing and return false.
            if (this.type == CellSplatType.Key && Marked == false)
            {
                Renderer.material = mat;
                this.SetMarked();
                return true;
            }
            return false;
        }

        public void DrawGizmos(Color color)
        {
            foreach (var kNeightBour in this.neightbours)
            {
                if (kNeightBour.Cell == null)
                {
                    UnityEngine.Debug.LogError("ReINIT field!!");
                    continue;
                }
                // The line is raised 1.02 units above both cell centres so it shows above the cell
                // surfaces.
                UnityEngine.Debug.DrawLine(this.transform.position + Vector3.up * 1.02f, kNeightBour.Cell.transform.position + Vector3.up * 1.02f, color);
            }
        }
        
        private void Update()
        {
            
            // Layer fixing happens only in the editor, never during play.
            if (Application.isPlaying)
            {
                return;
            }

            if (this.type == CellSplatType.Key)
            {
                
                    // Only an object on "KeyCell" is moved; other layers are left as they are.
                    if (LayerMask.LayerToName(this.gameObject.layer) == "KeyCell")
                {
                    this.gameObject.SetLayer(LayerMask.NameToLayer("Default"));
                }
            }
            else
            {
                // Only an object on "Default" is moved to "KeyCell"; other layers are left as they
                // are.
                if (LayerMask.LayerToName(this.gameObject.layer) == "Default")
                {
                    this.gameObject.SetLayer(LayerMask.NameToLayer("KeyCell"));
                }
            }
        }
    }
}
