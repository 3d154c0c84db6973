/*
 * Signature of a C# function callable from Lua, taking the state pointer and returning an int.
 */
using System;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(System.IntPtr L);
}
