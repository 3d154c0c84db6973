/*
 * Holds a weapon's id, prefab names and type as a protobuf record, which GetData reads from a
 * DataRow and Clone copies.
 */
using ProtoBuf;

[ProtoContract]
public class WeaponData
{
    [ProtoMember(1)]
    public int Id;
    [ProtoMember(2)]
    public string PrefabName;
    [ProtoMember(3)]
    public string BulletPrefabName;
    [ProtoMember(4)]
    public int WeaponType;

    public WeaponData() { }
    
    public WeaponData GetData(DataRow r)
    {
        var data = new WeaponData();
        data.Id = r.Pull(data.Id);
        // The string fields use the overload of Pull that takes no argument.
        data.PrefabName = r.Pull();
        data.BulletPrefabName = r.Pull();
        data.WeaponType = r.Pull(data.WeaponType);
        return data;
    }
    public WeaponData Clone()
    {
        return new WeaponData
        {
            Id = Id,
            PrefabName = PrefabName,
            BulletPrefabName = BulletPrefabName,
            WeaponType = WeaponType
        };
    }
}
