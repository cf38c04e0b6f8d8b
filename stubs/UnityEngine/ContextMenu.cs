// Stand-in for Unity's [ContextMenu]: only marks a method; the stand-in has no editor menu.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
