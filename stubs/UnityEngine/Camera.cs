// Stand-in for Unity's Camera: Camera.main is the first camera of an active object in the scene.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private TransparencySortMode m_TransparencySortMode;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in Host.roots)
                {
                    Camera camera = root.GetComponentInChildren<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public TransparencySortMode transparencySortMode
        {
            get { return m_TransparencySortMode; }
            set { m_TransparencySortMode = value; }
        }
    }
}
