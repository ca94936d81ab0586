// Stand-in for the Unity engine: the [RPC] attribute marking methods networkView.RPC may call.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }
}
