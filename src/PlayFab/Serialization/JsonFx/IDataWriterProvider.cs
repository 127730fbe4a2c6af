/*
 * Picks a data writer by file extension or by request headers, and offers a default writer.
 */
namespace PlayFab.Serialization.JsonFx
{
    public interface IDataWriterProvider
    {
        IDataWriter DefaultDataWriter { get; }
        IDataWriter Find(string extension);
        IDataWriter Find(string acceptHeader, string contentTypeHeader);
    }
}
