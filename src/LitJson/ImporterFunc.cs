/*
 * Delegates converting an input to another value, in an untyped internal form and a generic public
 * form from TJson to TValue.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
