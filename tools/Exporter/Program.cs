// Table exporter: reads each Assets/Tables/<Name>.tsv with the game's DataTable and <Name>.GetData(DataRow),
// fills a DataSources and writes Assets/StreamingAssets/Protos/DataSources.bytes.
// Run from the project root: dotnet run --project tools/Exporter [-- PROJECT_ROOT]
// (default root: the engine stand-in's Engine.ProjectRoot, the first folder holding Assets/).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

static class Exporter
{
    static int Main(string[] args)
    {
        // DataRow parses floats with the current culture; the tables use '.' decimals.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string root = args.Length > 0 ? Path.GetFullPath(args[0]) : UnityEngine.Engine.ProjectRoot;
        if (!Directory.Exists(Path.Combine(root, "Assets", "Tables")))
        {
            Console.Error.WriteLine("No Assets/Tables found; pass the project root as the argument.");
            return 1;
        }
        string tables = Path.Combine(root, "Assets", "Tables");
        var ds = new DataSources();
        Read(tables, "BallData", new BallData().GetData, ds.m_BallData);
        Read(tables, "CarData", new CarData().GetData, ds.m_CarData);
        Read(tables, "ChapterData", new ChapterData().GetData, ds.m_ChapterData);
        Read(tables, "LevelData", new LevelData().GetData, ds.m_LevelData);
        Read(tables, "WeaponData", new WeaponData().GetData, ds.m_WeaponData);
        string output = Path.Combine(root, "Assets", "StreamingAssets", "Protos", "DataSources.bytes");
        Directory.CreateDirectory(Path.GetDirectoryName(output));
        using (var fs = File.Create(output))
            ProtoBuf.Serializer.Serialize(fs, ds);
        Console.WriteLine("Wrote " + output);
        return 0;
    }

    static void Read<T>(string dir, string name, Func<DataRow, T> getData, List<T> list)
    {
        foreach (DataRow row in new DataTable(File.ReadAllText(Path.Combine(dir, name + ".tsv"))))
            list.Add(getData(row));
        Console.WriteLine(name + ": " + list.Count + " rows");
    }
}
