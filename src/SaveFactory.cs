using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Which file each saved type lives in: registered file names under
/// Application.persistentDataPath (read at each lookup). An unregistered type has no path (null).
/// </summary>
public class SaveFactory
{
    private readonly Dictionary<Type, string> files = new Dictionary<Type, string>();

    public void Register<T>(string fileName)
    {
        files[typeof(T)] = fileName;
    }

    public string GetPath<T>()
    {
        string file;
        return files.TryGetValue(typeof(T), out file) ? Path.Combine(Application.persistentDataPath, file) : null;
    }
}
