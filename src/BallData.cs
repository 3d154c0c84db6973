using ProtoBuf;

/// <summary>
/// One ball kind. Member numbers key the stored data; keep them fixed. CountHP is the table's
/// default HP; a level overwrites it from the chapter's HP range before spawning.
/// </summary>
[ProtoContract]
public class BallData
{
    [ProtoMember(1)]
    public int Id;
    [ProtoMember(2)]
    public int BallType;
    [ProtoMember(3)]
    public int Split;
    [ProtoMember(4)]
    public int SplitId;
    [ProtoMember(5)]
    public string PrefabName;
    [ProtoMember(6)]
    public float CountHP;

    public BallData() { }

    /// <summary>
    /// Returns a new record read from r in column order: Id, BallType, Split, SplitId, PrefabName,
    /// CountHP.
    /// </summary>
    public BallData GetData(DataRow r)
    {
        var data = new BallData();
        data.Id = r.Pull(data.Id);
        data.BallType = r.Pull(data.BallType);
        data.Split = r.Pull(data.Split);
        data.SplitId = r.Pull(data.SplitId);
        data.PrefabName = r.Pull();
        data.CountHP = r.Pull(data.CountHP);
        return data;
    }

    public BallData Clone()
    {
        return new BallData
        {
            Id = Id,
            BallType = BallType,
            Split = Split,
            SplitId = SplitId,
            PrefabName = PrefabName,
            CountHP = CountHP,
        };
    }
}
