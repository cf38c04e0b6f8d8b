// Stand-in for Unity's [HideInInspector]: only marks a field; the stand-in has no inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
