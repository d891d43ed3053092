// Stand-in for Unity's renderers and MeshFilter: the materials and meshes they hold; nothing is drawn headless.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool[] owned = new bool[0];

        // Visible to a camera: headless, whenever its object is active.
        public bool isVisible => gameObject != null && gameObject.activeInHierarchy;

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => SetMaterials(value, false);
        }

        // As in Unity: the renderer's own copy of its first material, made on first use; a set material is its own.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                    SetMaterials(new[] { new Material { name = "Default-Material" } }, false);
                return Own(0);
            }
            set
            {
                if (m_Materials.Length == 0)
                    SetMaterials(new[] { value }, true);
                else
                {
                    MatchOwned();
                    m_Materials[0] = value;
                    owned[0] = true;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                for (var i = 0; i < m_Materials.Length; i++)
                    Own(i);
                return (Material[])m_Materials.Clone();
            }
            set => SetMaterials(value, true);
        }

        private void SetMaterials(Material[] value, bool own)
        {
            m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
            owned = new bool[m_Materials.Length];
            for (var i = 0; i < owned.Length; i++)
                owned[i] = own;
        }

        // A prefab or a copy brings materials without this renderer's own copies: each is copied on first use.
        private void MatchOwned()
        {
            if (owned.Length != m_Materials.Length)
                owned = new bool[m_Materials.Length];
        }

        private Material Own(int index)
        {
            MatchOwned();
            var shared = m_Materials[index];
            if (!owned[index] && shared != null)
                m_Materials[index] = new Material { name = shared.name + " (Instance)", color = shared.color, mainTexture = shared.mainTexture };
            owned[index] = true;
            return m_Materials[index];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        /// <summary>
        /// Returns the held mesh itself, unlike Unity, which gives the filter its own copy on first
        /// read.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError($"LineRenderer.SetPosition index {index} out of bounds (positionCount {m_Positions.Length})");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
