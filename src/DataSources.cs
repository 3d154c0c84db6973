using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// All game tables in one record, serialized to StreamingAssets/Protos/DataSources.bytes.
/// Member numbers key the stored data; keep them fixed.
/// </summary>
[ProtoContract]
public class DataSources
{
    [ProtoMember(1)]
    public List<BallData> m_BallData = new List<BallData>();
    [ProtoMember(2)]
    public List<CarData> m_CarData = new List<CarData>();
    [ProtoMember(3)]
    public List<ChapterData> m_ChapterData = new List<ChapterData>();
    [ProtoMember(4)]
    public List<LevelData> m_LevelData = new List<LevelData>();
    [ProtoMember(5)]
    public List<WeaponData> m_WeaponData = new List<WeaponData>();
}
