// Stand-in for the JSON types of the PlayFab client SDK. src/PlayFab's JsonFx interfaces name JsonReader and
// JsonWriter but call nothing on them; the stand-in's answers are objects, never JSON text.
namespace PlayFab.Serialization.JsonFx
{
    public class JsonReader
    {
    }

    public class JsonWriter
    {
    }
}

namespace PlayFab.Json
{
    // AccountDataScript has `using PlayFab.Json;` and uses nothing from it; a C# namespace exists only while
    // it holds a type, so this empty one keeps the directive valid.
    internal static class NamespaceMarker
    {
    }
}
