#if GEN_CODE_MINIMIZE
using System.Reflection.Emit;
#endif

namespace XLua
{
    public enum LazyMemberTypes
    {
        Method,
        FieldGet,
        FieldSet,
        PropertyGet,
        PropertySet,
        Event
    }
}
