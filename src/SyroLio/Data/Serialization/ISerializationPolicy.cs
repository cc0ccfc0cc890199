using System;
using System.IO;

namespace SyroLio.Data.Serialization
{
    /// <summary>
    /// How a Config is written to and read from a stream.
    /// </summary>
    public interface ISerializationPolicy
    {
        void Serialize(object value, Stream stream);

        object Deserialize(Type type, Stream stream);
    }
}
