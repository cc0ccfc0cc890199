// Stand-in for Unity's UnityEngine.Serialization namespace (engine not available here): imported only, so one placeholder type.
namespace UnityEngine.Serialization
{
    internal static partial class SerializationNamespace
    {
    }
}
