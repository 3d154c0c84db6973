// Stand-in for UnityEngine.Resources and the asset types (Texture2D, Sprite, AudioClip, Font,
// Material, Shader, TextAsset, AnimationClip, AssetBundle). Resources.Load reads
// <ProjectRoot>/Assets/Resources/<path> + .json (prefab or animation clip), .png (texture/sprite
// sized from the PNG header), .wav (clip), .txt/.bytes (text). Loaded assets are cached per path.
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
		public static Object Load(string path, Type type) { return LoadFrom(Dir, path, type); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var l = new List<T>();
			string d = Path.Combine(Dir, path);
			if (Directory.Exists(d))
				foreach (var f in Directory.GetFiles(d))
					if (LoadFrom(Dir, Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) is T t && !l.Contains(t)) l.Add(t);
			return l.ToArray();
		}
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }

		/// <summary>Loads the asset "dir/path.ext" of the requested type (cached per file and type).</summary>
		internal static Object LoadFrom(string dir, string path, Type type)
		{
			string b = Path.Combine(dir, path);
			bool text = typeof(TextAsset).IsAssignableFrom(type);
			foreach (string ext in text ? new[] { ".txt", ".bytes", ".json", ".csv", ".xml" } : new[] { ".json", ".png", ".jpg", ".wav", ".ogg", ".mp3", ".ttf", ".otf", ".mat", ".txt", ".bytes" })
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
				case ".png": case ".jpg":
					var tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					tex.name = Path.GetFileNameWithoutExtension(file);
					return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
				case ".wav": case ".ogg": case ".mp3": return AudioClip.FromWav(File.ReadAllBytes(file));
				case ".ttf": case ".otf": return new Font();
				case ".mat": return new Material((Shader)null);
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
		internal int w, h;
		public int width { get { return w; } set { w = value; } }
		public int height { get { return h; } set { h = value; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { w = width; h = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>Takes the size from a PNG header (other data keeps the current size).</summary>
		public bool LoadImage(byte[] data)
		{
			png = data;
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
		public byte[] EncodeToPNG() { return png; }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;
		public int channels { get; private set; } = 1;
		public bool LoadAudioData() { return true; }
		/// <summary>A clip sized from a WAV header (fmt and data chunks); other data gives an empty clip.</summary>
		internal static AudioClip FromWav(byte[] d)
		{
			var c = new AudioClip();
			if (d == null || d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return c;
			int bits = 16;
			for (int i = 12; i + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				int size = BitConverter.ToInt32(d, i + 4);
				if (id == "fmt " && i + 24 <= d.Length) { c.channels = BitConverter.ToInt16(d, i + 10); c.frequency = BitConverter.ToInt32(d, i + 12); bits = BitConverter.ToInt16(d, i + 22); }
				if (id == "data") { c.samples = size / Math.Max(1, c.channels * bits / 8); break; }
				i += 8 + size + (size & 1);
			}
			c.length = c.frequency > 0 ? (float)c.samples / c.frequency : 0f;
			return c;
		}
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public static string[] GetOSInstalledFontNames() { return new string[0]; }
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; renderQueue = source.renderQueue; mainTexture = source.mainTexture; props = new Dictionary<string, object>(source.props); }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get; set; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return props.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return props.TryGetValue(name, out var v) && v is Color c ? c : Color.white; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public bool HasProperty(string name) { return props.ContainsKey(name); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
		public override string ToString() { return text; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName, stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	/// <summary>A legacy clip: a name, a length and events (no curves are animated here).</summary>
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		public float length { get; set; }
		public bool legacy { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 60f;
		public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList.Clear(); eventList.AddRange(value); } }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); }
	}

	/// <summary>A bundle here is a folder (or the folder of a file) whose assets load like Resources.</summary>
	public class AssetBundle : Object
	{
		string dir;
		static readonly List<AssetBundle> loaded = new List<AssetBundle>();
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path) && !Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return Make(Directory.Exists(path) ? path : Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
		}
		public static AssetBundle LoadFromMemory(byte[] binary) { return Make(null, ""); }
		internal static AssetBundle Make(string dir, string name) { var b = new AssetBundle { dir = dir, name = name }; loaded.Add(b); return b; }
		public static AssetBundle[] GetAllLoadedAssetBundles() { loaded.RemoveAll(b => b.destroyed); return loaded.ToArray(); }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type) { return dir == null ? null : Resources.LoadFrom(dir, name, type); }
		public string[] GetAllAssetNames() { return dir == null ? new string[0] : Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileNameWithoutExtension); }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; loaded.Remove(this); }
	}
}
