/*
 * Test types for xLua, marked LuaCallCSharp with GenFlag.No: a base class with a static and an
 * instance field, each logged by a method. Static extension methods read BMF or DMF, log the value
 * and return it. GenericMethodOfString fixes GenericMethod's type argument to string, so callers
 * pass none.
 */
using System;
using XLua;

namespace Tutorial
{
	[LuaCallCSharp(GenFlag.No)]
	public class BaseClass
	{
		public static int BSF = 1;
		public int BMF {get;set;}

		public BaseClass()
		{
		}

		public static void BSFunc()
		{
			UnityEngine.Debug.Log("Driven Static Func, BSF = " + BSF);
		}

		public void BMFunc()
		{
			UnityEngine.Debug.Log("Driven Member Func, BMF = " + BMF);
		}
	}
	[LuaCallCSharp(GenFlag.No)]
	public static class DrivenClassExtensions
	{
		public static int GetSomeData(this DrivenClass obj)
        {
			UnityEngine.Debug.Log("GetSomeData ret = " + obj.DMF);
			return obj.DMF;
        }

		public static int GetSomeBaseData(this BaseClass obj)
        {
			UnityEngine.Debug.Log("GetSomeBaseData ret = " + obj.BMF);
			return obj.BMF;
        }

		public static void GenericMethodOfString(this DrivenClass obj)
        {
			obj.GenericMethod<string>();
        }
    }
}
