/*
 * Internal states naming a JSON context: inside an array or object, at a property or not, or at a
 * value.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
