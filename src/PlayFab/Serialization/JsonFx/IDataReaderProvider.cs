/*
 * Finds a data reader that matches a content-type header.
 */
namespace PlayFab.Serialization.JsonFx
{
    public interface IDataReaderProvider
    {
        IDataReader Find(string contentTypeHeader);
    }
}
