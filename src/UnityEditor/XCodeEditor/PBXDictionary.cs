using System;
using System.Collections.Generic;

namespace UnityEditor.XCodeEditor
{
	/// <summary>
	/// PBXDictionary is a bit of an odd name. All it does is add some useful
	/// extras, such as a sorting feature that makes debugging easier. The biggest
	/// reason why the PBXDictionary exists is to establish relationships between
	/// the hashed identifiers used in xcode project files and their respective
	/// entries.
	/// </summary>
	public class PBXDictionary : Dictionary<string, object>
	{
    public PBXDictionary() : base()
    {
    }

    /// <summary>
    /// Add throws ArgumentException on a key already present, so merging overlapping dictionaries
    /// fails part-way.
    /// </summary>
    public void Append( PBXDictionary dictionary )
    {
      foreach( KeyValuePair<string, object> pair in dictionary )
      {
        this.Add( pair.Key, pair.Value );
      }
    }

    public void Append<T>( PBXDictionary<T> dictionary ) where T : PBXObject
    {
      foreach (KeyValuePair<string, T> pair in dictionary)
      {
        this.Add( pair.Key, pair.Value );
      }
    }

    public void Append( PBXSortedDictionary dictionary )
    {
      foreach( KeyValuePair<string, object> pair in dictionary )
      {
        this.Add( pair.Key, pair.Value );
      }
    }

    public void Append<T>( PBXSortedDictionary<T> dictionary ) where T : PBXObject
    {
      foreach (KeyValuePair<string, T> pair in dictionary)
      {
        this.Add( pair.Key, pair.Value );
      }
    }

    public static implicit operator bool( PBXDictionary x )
    {
      return( ( x == null ) ? false : x.Count != 0 );
    }

    /// <summary>
    /// Every entry gets a trailing ", ", so {a: 1} gives "&lt;a, 1&gt;, ".
    /// </summary>
    public string ToCSV()
    {
      string csv = string.Empty;
      foreach( KeyValuePair<string, object> pair in this )
      {
        csv += "<";
        csv += pair.Key;
        csv += ", ";
        csv += pair.Value;
        csv += ">, ";
      }

      return csv;
    }

    public override string ToString()
    {
      return "{" + ToCSV() + "}";
    }
	}

  /// <summary>
  /// PBXDictionary is a bit of an odd name. All it does is add some useful
  /// extras, such as a sorting feature that makes debugging easier. The biggest
  /// reason why the PBXDictionary exists is to establish relationships between
  /// the hashed identifiers used in xcode project files and their respective
  /// entries.
  /// </summary>
  public class PBXDictionary<T> : Dictionary<string, T> 
    where T : PBXObject
  {
    public PBXDictionary() : base()
    {
    }

    /// <summary>
    /// Keeps only entries whose "isa" equals T's class name. Every value must be a PBXDictionary
    /// with an "isa" key, or the cast or lookup throws.
    /// </summary>
    public PBXDictionary( PBXDictionary genericDictionary ) : base()
    {
      foreach( KeyValuePair<string, System.Object> pair in genericDictionary )
      {
        if( ((string)((PBXDictionary)pair.Value)[ "isa" ]).CompareTo( typeof( T ).Name ) == 0 )
        {
          T obj = (T)Activator.CreateInstance( typeof(T), new object[2]{ pair.Key, (PBXDictionary)pair.Value } );
          base.Add( pair.Key, obj );
        }
      }
    }

    public PBXDictionary( PBXSortedDictionary genericDictionary ) : base()
    {
      foreach( KeyValuePair<string, System.Object> pair in genericDictionary )
      {
        if( ((string)((PBXDictionary)pair.Value)[ "isa" ]).CompareTo( typeof( T ).Name ) == 0 )
        {
          T obj = (T)Activator.CreateInstance( typeof(T), new object[2]{ pair.Key, (PBXDictionary)pair.Value } );
          base.Add( pair.Key, obj );
        }
      }
    }

    /// <summary>
    /// The object's guid is used as the key; adding the same guid twice throws.
    /// </summary>
    public void Add( T newObject )
    {
      base.Add( newObject.guid, newObject );
    }

    public void Append( PBXDictionary<T> dictionary )
    {
      foreach (KeyValuePair<string, T> pair in dictionary)
      {
        this.Add( pair.Key, pair.Value );
      }
    }
  }
}
