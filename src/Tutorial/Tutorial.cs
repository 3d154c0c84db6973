/*
 * Sample types for Lua interop: an enum and an interface marked LuaCallCSharp with GenFlag.No, and
 * a plain struct.
 */
using UnityEngine;

namespace Tutorial
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2
    }
    
    public struct Param1
    {
        public int x;
        public string y;
    }

    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public interface ICalc
    {
        int add(int a,int b);
    }
}
