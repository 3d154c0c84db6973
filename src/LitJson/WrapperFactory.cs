/*
 * Delegate that creates a new IJsonWrapper instance from no arguments.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
