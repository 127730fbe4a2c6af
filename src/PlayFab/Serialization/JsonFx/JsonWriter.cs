/*
 * Delegate for custom code that writes a value of type T through a JsonWriter.
 */
namespace PlayFab.Serialization.JsonFx
{
    public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
