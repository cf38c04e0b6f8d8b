// Stand-in for Unity's MeshFilter: mesh gives the filter its own copy of the shared mesh on first use, as Unity does.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private bool ownMesh;

        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    Mesh copy = new Mesh();
                    copy.uv = m_Mesh == null ? new Vector2[0] : (Vector2[])m_Mesh.uv.Clone();
                    m_Mesh = copy;
                    ownMesh = true;
                }
                return m_Mesh;
            }
        }
    }
}
