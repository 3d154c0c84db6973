using XLua;

namespace Tutorial
{
	/// <summary>
	/// Derived sample class for the xLua tutorial: a member value and a generic method that reports
	/// its type argument.
	/// </summary>
	[LuaCallCSharp(GenFlag.No)]
	public class DrivenClass : BaseClass
	{
		public int DMF { get; set; }

		public void GenericMethod<T>()
		{
			UnityEngine.Debug.Log("GenericMethod<" + typeof(T) + ">");
		}
	}
}
