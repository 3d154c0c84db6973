/*
 * Reads table data in three ways. BinStream reads values from the front of a byte list and removes
 * them, and it also builds the matching byte arrays. DataTable splits tab-separated text into
 * DataRow rows, which are read field by field. StaticProtoDataManager reads the protobuf tables in
 * DataSources on a coroutine. It tries the persistentDataPath copy first and falls back to
 * streamingAssets. GetData returns null until that read has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using System.IO;
using Random = UnityEngine.Random;

/// <summary>
/// 二进制表格流，包装供字节流使用方便的方法
/// </summary>
public class BinStream
{                        
    #region Get
    /// <summary>
    /// Each Get reads at index 0 and then removes the bytes it used, so calls in sequence walk the
    /// list in order; BitConverter uses the machine's byte order, and too few bytes make it throw.
    /// </summary>
    public static bool GetBool(List<byte> _lst)
    {
		// Any nonzero byte reads as true.
		bool v = BitConverter.ToBoolean(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 1);
        return v;
    }

    public static Int32 GetInt32(List<byte> _lst)
    {
        Int32 v = BitConverter.ToInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return v;
    }

    public static UInt32 GetUInt32(List<byte> _lst)
    {
        UInt32 v = BitConverter.ToUInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return v;
    }

    public static Int16 GetInt16(List<byte> _lst)
    {
        Int16 v = BitConverter.ToInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return v;
    }

    public static UInt16 GetUInt16(List<byte> _lst)
    {
        UInt16 v = BitConverter.ToUInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return v;
    }

    public static Int64 GetInt64(List<byte> _lst)
    {
        Int64 v = BitConverter.ToInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return v;
    }

    public static UInt64 GetUInt64(List<byte> _lst)
    {
        UInt64 v = BitConverter.ToUInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return v;
    }

    public static Byte GetByte(List<byte> _lst)
    {
        Byte v = _lst[0];
        _lst.RemoveRange(0, 1);
        return v;
    }

    public static string GetString(List<byte> _lst, int _len)
    {
        // The string takes exactly _len bytes; the zero padding and surrounding whitespace are
        // trimmed.
        var tmpBytes = _lst.GetRange(0, _len).ToArray();
        var v = System.Text.Encoding.UTF8.GetString(tmpBytes);
        _lst.RemoveRange(0, _len);
        return v.TrimEnd('\0').Trim();
    }
    #endregion
    #region Set
    /// <summary>
    /// Puts the UTF-8 bytes of s into a zero-filled buffer of exactly _len bytes, the fixed-width
    /// form that GetString reads back; if the encoded string is longer than _len, Array.Copy
    /// throws.
    /// </summary>
    public static byte[] GetBytes(string s, int _len)
    {
        byte[] data = new byte[_len];
        byte[] byteArr = System.Text.Encoding.UTF8.GetBytes(s);
        System.Array.Copy(byteArr, data, byteArr.Length);
        return data;
    }

    /// <summary>
    /// These return BitConverter's bytes in machine order, matching the Get methods: 8 bytes for
    /// 64-bit values, 4 for 32-bit, 2 for 16-bit and 1 for bool.
    /// </summary>
    public static byte[] GetBytes(UInt64 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(Int64 t)
    {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(ushort t)
    {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(Int16 t)
    {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(Int32 t)
    {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(UInt32 t)
    {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(bool t)
    {
        return BitConverter.GetBytes(t);
    }

    #endregion
}

/// <summary>
/// A row holds the tab-split fields of one line, read from left to right through Pull; m_iPullIndex
/// is the read cursor and is never reset, so each row can be read through only once.
/// </summary>
public class DataRow : List<string>
{
    int m_iPullIndex;

    public DataRow(String data)
        : base(data.Split('\t'))
    {
    }
    public String Pull()
    {
        // Reading past the last field makes the list indexer throw ArgumentOutOfRangeException.
        return this[m_iPullIndex++];
    }
    /// <summary>
    /// The typed overloads use their argument only to pick the return type, and its value is
    /// ignored; the enum overload is the exception, because it parses into the argument's own enum
    /// type.
    /// </summary>
    public byte Pull(byte t)
    {
        String data = Pull();
        return Convert.ToByte(data);
    }
    public float Pull(float t)
    {
        String data = Pull();
        return Convert.ToSingle(data);
    }
    /// <summary>
    /// A cell such as "1.5,2" becomes {1.5, 2}; an empty cell splits into one empty string, which
    /// float.Parse rejects.
    /// </summary>
    public float[] Pull(float []t)
    {
        String[] data = Pull().Split(',');
        float[] fs = new float[data.Length];
        for (int i = 0; i < data.Length; i++) { fs[i] = float.Parse(data[i]); }
        return fs;
    }
    public int[] Pull(Int32[] t)
    {
        String[] data = Pull().Split(',');
        int[] fs = new int[data.Length];
        for (int i = 0; i < data.Length; i++) { fs[i] = int.Parse(data[i]); }
        return fs;
    }
    public string[] Pull(string[] t)
    {
        return Pull().Split(',');
    }
    /// <summary>
    /// Pull(1) picks the Int32 overload, so the cell must hold an integer: 0 gives false and any
    /// other integer gives true, while text such as "true" throws.
    /// </summary>
    public bool Pull(Boolean t)
    {
        return Convert.ToBoolean(Pull(1));
    }
    public Int32 Pull(Int32 t)
    {
        return Convert.ToInt32(Pull());
    }
    /// <summary>
    /// The cell must hold a member name or a number, matched case-sensitively.
    /// </summary>
    public Enum Pull(Enum t)
    {
        return (Enum)Enum.Parse(t.GetType(), Pull());
    }
}

public class DataTable : List<DataRow>
{
    public DataTable(string data)
    {
        var lines = data.Split('\n');
        for (int i = 0; i < lines.Length; ++i)
        {
            // Lines that start with // and blank lines (a lone \r too) are skipped. Every other line
            // becomes one row after trimming.
            if (lines[i].StartsWith("//") || string.IsNullOrWhiteSpace(lines[i]))
            {
                continue;
            }

            // Trim also strips tabs, so an empty first or last field disappears and the following
            // fields move one position to the left.
            base.Add(new DataRow(lines[i].Trim()));
        }
    }
}

namespace CFramework
{
    /// <summary>
    /// 配置表格数据初始化
    /// 发行版本会用到
    /// </summary>
    public class StaticProtoDataManager : IProtoManager, IBaseManager
    {
        /// <summary>
        /// Null until the coroutine has deserialized the file, and null again after Dispose.
        /// </summary>
        private DataSources m_data;
        /// <summary>
        /// Static and reassigned by InitPath when no file exists here, so after Init it holds
        /// whichever location will be read, for every instance.
        /// </summary>
        public static string PROTO_PATH = Application.persistentDataPath + "/Protos/DataSources.bytes";

        public StaticProtoDataManager()
        {
        }
        
        public bool IsInited()
        {
            // This is false until the coroutine started in Init has finished deserializing (and
            // stays false when the file cannot be read), so callers must poll it before calling
            // GetData.
            return m_data != null;
        }

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        public  void Init()
        {
            InitPath();
            // InitPath must run first so the coroutine reads the settled path; the data is ready
            // only later, not when Init returns.
            SupportBehavior.inst.StartCoroutine(LoadProtoFiles());
        }

        /// <summary>
        /// 获取表格数据
        /// </summary>
        /// <returns></returns>
        public DataSources GetData()
        {
            return m_data;
        }

        
        private void InitPath()
        {
            // Falls back to the streamingAssets copy when persistentDataPath has none; the
            // fallback path is not checked for existence.
            if (!File.Exists(PROTO_PATH))
            {
                PROTO_PATH = Application.streamingAssetsPath + "/Protos/DataSources.bytes";
            }
        }

        private void LoadProto()
        {
            var fs = new FileStream(PROTO_PATH, FileMode.Open);
            if (fs == null)
            {
                Debug.Log("stream is null");
                return;
            }

            m_data = Serializer.Deserialize<DataSources>(fs);
            fs.Close();
        }
        private IEnumerator LoadProtoFiles()
        {
            // The file is read through WWW rather than File, because on some platforms
            // streamingAssets is inside the package and File cannot read it. WWW needs a URL, so a
            // plain path gets the file scheme.
            var www = new WWW(PROTO_PATH.Contains("://") ? PROTO_PATH : "file://" + PROTO_PATH);
            yield return www;

            // A failed read leaves the tables unset, so IsInited does not report success.
            if (string.IsNullOrEmpty(www.error))
                m_data = Serializer.Deserialize<DataSources>(new MemoryStream(www.bytes));
            else
                Debug.LogError("Tables not loaded from " + PROTO_PATH + ": " + www.error);
            www.Dispose();
        }

        public void Dispose()
        {
            // Clearing the tables also makes IsInited return false again.
            m_data = null;
        }
    }

}
