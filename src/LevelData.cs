/*
 * Holds one level's stats as a protobuf record, which GetData builds from a DataRow and Clone
 * copies.
 */
using ProtoBuf;

[ProtoContract]
public class LevelData
{
    [ProtoMember(1)]
    public int Id;
    [ProtoMember(2)]
    public int Lv;
    [ProtoMember(3)]
    public int Gold;
    [ProtoMember(4)]
    public int Money;
    [ProtoMember(5)]
    public float Speed;
    [ProtoMember(6)]
    public float Damage;
    [ProtoMember(7)]
    public float Coin;
    [ProtoMember(8)]
    public float Offline;

    public LevelData() { }
    
    /// <summary>
    /// Returns a new LevelData and leaves the instance it is called on untouched. Each Pull gets
    /// the new object's still-default field, so the field's type picks the overload.
    /// </summary>
    public LevelData GetData(DataRow r)
    {
        var data = new LevelData();
        data.Id = r.Pull(data.Id);
        data.Lv = r.Pull(data.Lv);
        data.Gold = r.Pull(data.Gold);
        data.Money = r.Pull(data.Money);
        data.Speed = r.Pull(data.Speed);
        data.Damage = r.Pull(data.Damage);
        data.Coin = r.Pull(data.Coin);
        data.Offline = r.Pull(data.Offline);
        return data;
    }
    /// <summary>
    /// Every field is a value type, so the copy shares no state with the original.
    /// </summary>
    public LevelData Clone()
    {
        return new LevelData
        {
            Id = Id,
            Lv = Lv,
            Gold = Gold,
            Money = Money,
            Speed = Speed,
            Damage = Damage,
            Coin = Coin,
            Offline = Offline
        };
    }
}
