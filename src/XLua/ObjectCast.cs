/*
 * Delegates that check or convert the Lua stack value at an index, given the state pointer.
 */
using System;
namespace XLua
{
    public delegate bool ObjectCheck(System.IntPtr L, int idx);
    
    public delegate object ObjectCast(System.IntPtr L, int idx, object target);
}
