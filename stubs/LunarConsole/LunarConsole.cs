// Stand-in for the Lunar Console plug-in (LunarConsolePlugin): LunarConsole.RegisterAction keeps the
// game's debug actions by name so the host can run them (RunAction), CAction is one such action, and
// CVar is the variable the vendored src/LunarConsolePlugin/CVar*.cs list and flags are about (an id,
// a name, a type, a value). There is no console window; registering and running write a log line.
using System;
using System.Collections.Generic;
using System.Globalization;
using LunarConsolePluginInternal;
using UnityEngine;

namespace LunarConsolePlugin
{
	public static class LunarConsole
	{
		static readonly Dictionary<string, CAction> registeredActions = new Dictionary<string, CAction>();
		static int nextActionId;

		static LunarConsole()
		{
			Engine.OnReset += () => registeredActions.Clear();
		}

		/// <summary>A later registration under the same name replaces the earlier one.</summary>
		public static void RegisterAction(string name, Action action)
		{
			registeredActions[name] = new CAction(++nextActionId, name, action);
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

	/// <summary>A console variable: a unique id, a name, a type, flags and its value as text.</summary>
	public class CVar
	{
		static int nextId;

		public int Id { get; private set; }
		public string Name { get; private set; }
		public CVarType Type { get; private set; }
		public CFlags Flags { get; private set; }
		public string Value { get; set; }

		CVar(string name, CVarType type, string value, CFlags flags)
		{
			Id = ++nextId;
			Name = name;
			Type = type;
			Flags = flags;
			Value = value;
		}

		public CVar(string name, bool defaultValue, CFlags flags = CFlags.None) : this(name, CVarType.Boolean, defaultValue ? "1" : "0", flags) { }
		public CVar(string name, int defaultValue, CFlags flags = CFlags.None) : this(name, CVarType.Integer, defaultValue.ToString(CultureInfo.InvariantCulture), flags) { }
		public CVar(string name, float defaultValue, CFlags flags = CFlags.None) : this(name, CVarType.Float, defaultValue.ToString(CultureInfo.InvariantCulture), flags) { }
		public CVar(string name, string defaultValue, CFlags flags = CFlags.None) : this(name, CVarType.String, defaultValue, flags) { }
	}
}

namespace LunarConsolePluginInternal
{
	/// <summary>One registered console action (an id, a name, what to run).</summary>
	public class CAction
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public Action Action { get; private set; }

		public CAction(int id, string name, Action action)
		{
			Id = id;
			Name = name;
			Action = action;
		}

		/// <summary>An exception in the action is logged, as the console would show it.</summary>
		public bool Execute()
		{
			try
			{
				Action();
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}
	}
}
