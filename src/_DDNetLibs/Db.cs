using UnityEngine;

namespace _DDNetLibs
{
    /// <summary>
    /// The libraries' log: hands on to Unity's Debug.
    /// </summary>
    public static class Db
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
