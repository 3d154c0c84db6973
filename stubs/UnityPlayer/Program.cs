// Stand-in for the Unity player (not the game's code): boots the engine stand-in on the first
// scene, then plays the person in front of the screen from one command a line on standard input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using LunarConsolePlugin;

public static class UnityPlayer
{
	static Vector3 mouse;
	static bool held;

	public static int Main()
	{
		Engine.Boot("S0_InitScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] a = line.Trim().Split(' ', 2);
			if (a[0].Length == 0 || a[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Run(a[0], a.Length > 1 ? a[1] : ""); }
			catch (Exception e) { Console.WriteLine("Host: " + e.Message); }
		}
		Engine.SendAll("OnApplicationQuit", null);
		return 0;
	}

	static float[] Nums(string s)
	{
		return Array.ConvertAll(s.Split(' ', StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));
	}

	static void Mouse(float x, float y, bool down)
	{
		mouse = new Vector3(x, y, 0);
		held = down;
		Input.SetMouse(mouse, held);
	}

	static void Run(string cmd, string arg)
	{
		switch (cmd)
		{
			case "wait": Engine.Run(Nums(arg)[0]); break;
			case "press": { var n = Nums(arg); Mouse(n[0], n[1], true); Engine.Step(); break; }
			case "move": { var n = Nums(arg); Mouse(n[0], n[1], held); Engine.Step(); break; }
			case "release": Mouse(mouse.x, mouse.y, false); Engine.Step(); break;
			case "drag":
			{
				var n = Nums(arg);
				int frames = Math.Max(1, (int)(n[4] * 60));
				Mouse(n[0], n[1], true);
				Engine.Step();
				for (int i = 1; i <= frames; i++)
				{
					Mouse(n[0] + (n[2] - n[0]) * i / frames, n[1] + (n[3] - n[1]) * i / frames, true);
					Engine.Step();
				}
				Mouse(n[2], n[3], false);
				Engine.Step();
				break;
			}
			case "focus": Engine.SendAll("OnApplicationFocus", arg.Trim() == "1"); break;
			case "action": Console.WriteLine(LunarConsole.RunAction(arg.Trim()) ? "Host: ran " + arg.Trim() : "Host: no action " + arg.Trim()); break;
			case "click": Click(arg.Trim()); break;
			case "show": Show(); break;
			default: Console.WriteLine("Host: unknown command " + cmd); break;
		}
	}

	static Transform UIRoot()
	{
		GameObject root = GameObject.Find("UIRoot");
		return root == null ? null : root.transform;
	}

	static void Click(string path)
	{
		Transform root = UIRoot();
		Transform t = root == null ? null : root.Find(path);
		Button b = t == null ? null : t.GetComponent<Button>();
		if (b == null) Console.WriteLine("Host: no button at " + path);
		else if (!b.gameObject.activeInHierarchy) Console.WriteLine("Host: " + path + " is not active");
		else if (!b.interactable || !b.enabled) Console.WriteLine("Host: " + path + " is not interactable");
		else { b.onClick.Invoke(); Engine.Step(); }
	}

	static void Show()
	{
		Transform root = UIRoot();
		if (root == null) { Console.WriteLine("Host: no UI root"); return; }
		var sb = new StringBuilder();
		foreach (Text t in root.GetComponentsInChildren<Text>())
			sb.AppendLine("Text   " + PathOf(t.transform, root) + " = \"" + t.text.Replace("\n", "\\n") + "\"");
		foreach (Button b in root.GetComponentsInChildren<Button>())
			sb.AppendLine("Button " + PathOf(b.transform, root) + (b.interactable ? "" : " (disabled)"));
		Console.Write(sb.ToString());
	}

	static string PathOf(Transform t, Transform root)
	{
		string p = t.name;
		for (Transform x = t.parent; x != null && x != root; x = x.parent) p = x.name + "/" + p;
		return p;
	}
}
