// Stand-in for UnityEngine's script attributes (Unity is not here; plain C#): HideInInspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
