// Stand-in for XUPorter's Xcode project classes (UnityEditor.XCodeEditor) that the vendored
// src/UnityEditor/XCodeEditor files build on: PBXObject (a guid and its entry's fields), the
// PBXBuildPhase base of the build phases, and the key-sorted dictionaries PBXSortedDictionary and
// PBXSortedDictionary<T>.
using System;
using System.Collections.Generic;

namespace UnityEditor.XCodeEditor
{
	/// <summary>One entry of an Xcode project: its guid and its fields (with "isa" the class name).</summary>
	public class PBXObject
	{
		protected string _guid;
		protected PBXDictionary _data;

		public string guid { get { return _guid; } }
		public PBXDictionary data { get { return _data; } }

		/// <summary>A new entry with a fresh 24-digit hex guid, as Xcode writes them.</summary>
		public PBXObject()
		{
			_guid = Guid.NewGuid().ToString("N").Substring(0, 24).ToUpperInvariant();
			_data = new PBXDictionary();
			_data["isa"] = GetType().Name;
		}

		/// <summary>Wraps an entry read from a project file.</summary>
		public PBXObject(string guid, PBXDictionary dictionary)
		{
			if (dictionary == null) throw new ArgumentNullException("dictionary");
			object isa;
			if (dictionary.TryGetValue("isa", out isa) && (string)isa != GetType().Name)
				throw new ArgumentException("PBX entry " + guid + " is a " + isa + ", not a " + GetType().Name);
			_guid = guid;
			_data = dictionary;
		}

		/// <summary>Sets a field (replacing an earlier value).</summary>
		public void Add(string key, object obj)
		{
			_data[key] = obj;
		}
	}

	public class PBXBuildPhase : PBXObject
	{
		public PBXBuildPhase()
		{
		}

		public PBXBuildPhase(string guid, PBXDictionary dictionary) : base(guid, dictionary)
		{
		}
	}

	public class PBXSortedDictionary : SortedDictionary<string, object>
	{
	}

	public class PBXSortedDictionary<T> : SortedDictionary<string, T> where T : PBXObject
	{
	}
}
