// Stand-in for Unity's UnityEngine.SerializeField (engine not available here): marks a private field as serialized (read by the view fill rule and Instantiate).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public partial class SerializeField : Attribute
    {
    }
}
