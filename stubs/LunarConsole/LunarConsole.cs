// Stand-in for the Lunar Console plug-in (LunarConsolePlugin): LunarConsole.RegisterAction keeps the
// game's debug actions by name so the host can run them (RunAction), CAction is one such action, and
// CVar is the variable the vendored src/LunarConsolePlugin/CVar*.cs list is about (an id and a
// name). There is no console window; registering and running write a log line.
using System;
using System.Collections.Generic;
using LunarConsolePluginInternal;
using UnityEngine;

namespace LunarConsolePlugin
{
	public static class LunarConsole
	{
		static readonly Dictionary<string, CAction> registeredActions = new Dictionary<string, CAction>();

		static LunarConsole()
		{
			Engine.OnReset += () => registeredActions.Clear();
		}

		/// <summary>A later registration under the same name replaces the earlier one.</summary>
		public static void RegisterAction(string name, Action action)
		{
			registeredActions[name] = new CAction(action);
			Debug.Log("LunarConsole: action registered: " + name);
		}

		/// <summary>Runs the action registered under name; false if there is none.</summary>
		public static bool RunAction(string name)
		{
			CAction a;
			if (name == null || !registeredActions.TryGetValue(name, out a)) return false;
			Debug.Log("LunarConsole: run action: " + name);
			a.Execute();
			return true;
		}
	}

	/// <summary>A console variable: a unique id and a name.</summary>
	public class CVar
	{
		static int nextId;

		public int Id { get; private set; }
		public string Name { get; private set; }

		public CVar(string name)
		{
			Id = ++nextId;
			Name = name;
		}
	}
}

namespace LunarConsolePluginInternal
{
	/// <summary>One registered console action (what to run).</summary>
	public class CAction
	{
		readonly Action action;

		public CAction(Action action)
		{
			this.action = action;
		}

		/// <summary>An exception in the action is logged, as the console would show it.</summary>
		public void Execute()
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
