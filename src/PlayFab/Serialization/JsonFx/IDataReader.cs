/*
 * Contract for a reader that turns text into an object of a requested type.
 */
using System;
using System.IO;

namespace PlayFab.Serialization.JsonFx
{
    public interface IDataReader
    {
        string ContentType { get; }
        object Deserialize(TextReader input, Type data);
    }
}
