// Stand-in for UnityEngine.Resources and the asset types (Texture2D, Sprite, AudioClip, Font,
// Material, TextAsset, AnimationClip, AssetBundle). Resources.Load reads
// <ProjectRoot>/Assets/Resources/<path> + .json (a prefab, or an animation clip when it has a
// "length"), .png (texture/sprite sized from the PNG header), .wav (clip), .ttf (font), .txt/.bytes
// (text). An asset is named after its file and cached per file and type until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static void ClearCache() { cache.Clear(); }
		static string Dir => Path.Combine(Engine.ProjectRoot, "Assets", "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>Loads the asset "path.ext" of the requested type (cached per file and type).</summary>
		public static Object Load(string path, Type type)
		{
			string b = Path.Combine(Dir, path);
			bool text = typeof(TextAsset).IsAssignableFrom(type);
			foreach (string ext in text ? new[] { ".txt", ".bytes", ".json" } : new[] { ".json", ".png", ".wav", ".ttf", ".txt", ".bytes" })
			{
				string file = b + ext;
				if (!File.Exists(file)) continue;
				string key = file + "|" + (type == typeof(Sprite) ? "s" : text ? "t" : "");
				if (!cache.TryGetValue(key, out Object o) || o.destroyed)
				{
					o = Read(file, ext, type, text);
					if (o == null) continue;
					o.name = Path.GetFileName(path);
					cache[key] = o;
				}
				if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
				if (type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		static Object Read(string file, string ext, Type type, bool text)
		{
			if (text) return new TextAsset(File.ReadAllBytes(file));
			switch (ext)
			{
				case ".json":
					var j = Prefabs.Parse(file);
					if (j.TryGetProperty("length", out _)) return Prefabs.Clip(j);
					return Prefabs.Build(j);
				case ".png":
					var tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					tex.name = Path.GetFileNameWithoutExtension(file);
					return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
				case ".wav": return AudioClip.FromWav(File.ReadAllBytes(file));
				case ".ttf": return new Font();
				default: return new TextAsset(File.ReadAllBytes(file));
			}
		}

		/// <summary>A type by its simple (or full) name, searched in every loaded assembly.</summary>
		internal static Type TypeByName(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			var asms = new List<System.Reflection.Assembly> { typeof(Engine).Assembly };
			asms.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			foreach (var a in asms)
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types; }
				foreach (var x in all) if (x != null && (x.Name == name || x.FullName == name)) return types[name] = x;
			}
			return types[name] = null;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Takes the size from a PNG header (other data keeps the current size).</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public enum AudioType { WAV = 20 }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>A clip sized from a WAV header (fmt and data chunks); other data gives an empty clip.</summary>
		internal static AudioClip FromWav(byte[] d)
		{
			var c = new AudioClip();
			if (d == null || d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return c;
			int bits = 16, channels = 1, frequency = 44100, samples = 0;
			for (int i = 12; i + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = BitConverter.ToInt32(d, i + 4);
				if (id == "fmt " && i + 24 <= d.Length) { channels = BitConverter.ToInt16(d, i + 10); frequency = BitConverter.ToInt32(d, i + 12); bits = BitConverter.ToInt16(d, i + 22); }
				if (id == "data") { samples = size / Math.Max(1, channels * bits / 8); break; }
				i += 8 + size + (size & 1);
			}
			c.length = frequency > 0 ? (float)samples / frequency : 0f;
			return c;
		}
	}

	public class Font : Object { }

	public class Material : Object { }

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => Encoding.UTF8.GetString(data);
	}

	public enum WrapMode { Default = 0, Loop = 2 }

	internal sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;
	}

	/// <summary>A legacy clip: a name, a length and events (no curves are animated here).</summary>
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public float length { get; set; }
		public bool legacy { get; set; } = true;
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>A downloaded bundle: only its name (no caller loads assets from one).</summary>
	public class AssetBundle : Object { }
}
