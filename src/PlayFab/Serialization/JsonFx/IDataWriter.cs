/*
 * Contract for a serializer that writes objects as text, with its encoding, content type and file
 * extension.
 */
using System.IO;
using System.Text;

namespace PlayFab.Serialization.JsonFx
{
    public interface IDataWriter
    {
        Encoding ContentEncoding { get; }
        string ContentType { get; }
        string FileExtension { get; }
        void Serialize(TextWriter output, object data);
    }
}
