// Stand-in for Unity's [SerializeField]: a private field saved with the scene (and copied by Object.Instantiate).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
