/*
 * Interface exposing a wrapped object through its Target property.
 */
namespace XLua
{
    public interface RawObject
    {
        object Target { get; }
    }
}
