// Stand-in for Unity's Quaternion: a rotation kept as Euler angles in degrees (each read back in [0, 360)).
namespace UnityEngine
{
    public struct Quaternion
    {
        private Vector3 angles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(Normalize(angles.x), Normalize(angles.y), Normalize(angles.z)); }
            set { angles = value; }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Euler(new Vector3(x, y, z));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            Quaternion rotation = new Quaternion();
            rotation.angles = euler;
            return rotation;
        }

        /// <summary>Turns each angle the short way round from a to b by the fraction t (0..1).</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            Vector3 from = a.eulerAngles;
            Vector3 to = b.eulerAngles;
            t = Mathf.Clamp01(t);
            return Euler(from.x + Turn(from.x, to.x) * t, from.y + Turn(from.y, to.y) * t, from.z + Turn(from.z, to.z) * t);
        }

        private static float Turn(float from, float to)
        {
            float difference = Normalize(to - from);
            return difference > 180f ? difference - 360f : difference;
        }

        private static float Normalize(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
            {
                angle += 360f;
            }
            return angle >= 359.9999f ? 0f : angle;
        }
    }
}
