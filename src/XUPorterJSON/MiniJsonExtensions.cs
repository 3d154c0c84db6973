/*
 * Extension methods that route Hashtable and dictionary encoding, and JSON decoding, through
 * MiniJSON.
 */
using System.Collections;
using System.Collections.Generic;
using XUPorterJSON;

namespace XUPorterJSON {
	public static class MiniJsonExtensions {
		public static string toJson(this Hashtable obj)
		{
			return MiniJSON.jsonEncode(obj);
		}

    public static string toJson(this Dictionary<string, string> obj)
    {
      return MiniJSON.jsonEncode(obj);
    }

		/// <summary>
		/// Here and in hashtableFromJson, the as cast gives null when the decoded top-level value
		/// has another type.
		/// </summary>
		public static ArrayList arrayListFromJson(this string json)
		{
			return MiniJSON.jsonDecode(json) as ArrayList;
		}

		public static Hashtable hashtableFromJson(this string json)
		{
			return MiniJSON.jsonDecode(json) as Hashtable;
		}
	}
}
