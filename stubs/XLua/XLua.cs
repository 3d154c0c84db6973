// Stand-in for xLua (XLua namespace): the names the game's scripts use beside the vendored files in
// src/XLua — the LuaCallCSharp marker attribute and LuaTable (a Lua table handle; there is no Lua
// interpreter here, so a table only knows whether it was disposed).
using System;

namespace XLua
{
	/// <summary>Marks a type as callable from Lua; nothing generates bindings here.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Property)]
	public class LuaCallCSharpAttribute : Attribute
	{
		public GenFlag Flag { get; private set; }

		public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
		{
			Flag = flag;
		}
	}

	public class LuaTable : IDisposable
	{
		public bool disposed;

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			UnityEngine.Debug.Log("xLua: table disposed");
		}
	}
}
