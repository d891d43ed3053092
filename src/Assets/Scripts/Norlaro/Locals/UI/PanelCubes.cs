/*
 * Builds the cube list once, on Start: it fetches the cube data and creates one ItemCube under
 * root for each entry, and builds nothing when the data is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;
using CyreLor.ATTRIBUTES;

namespace CyreLor.CRAFT
{
    public class PanelCubes : UIBase
    {
        [SerializeField]
        private Transform root;
        [SerializeField]
        private ToggleGroup toggleGroup;
        private DataCubes cubes;

        private void Start()
        {
            cubes = ExtensionsBase.GetDatas<DataCubes>(ReferenceType.Cubes);
            if (cubes != null)
            {
                for (var i = 0; i < cubes.Items.Count; i++)
                {
                    // Every item shares toggleGroup, so only one can be on at a time, and each
                    // gets its list index.
                    UIItemType.ItemCube.Create(root, cubes.Items[i], toggleGroup, i);
                }
            }
        }
    }

   
}
