// Stand-in for Unity's Plane: the plane through three points (normal and distance from the origin).
namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 u = b - a;
            Vector3 v = c - a;
            Vector3 cross = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
            normal = cross / cross.magnitude;
            distance = -(normal.x * a.x + normal.y * a.y + normal.z * a.z);
        }
    }
}
