/*
 * Describes one car record that protobuf-net can serialize, and that GetData fills from a DataRow
 * by pulling one value per field in declaration order. Clone returns a field-by-field copy.
 */
using ProtoBuf;

[ProtoContract]
public class CarData
{
    /// <summary>
    /// The ProtoMember numbers are the wire tags, so changing one breaks reading data written with
    /// the old number.
    /// </summary>
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public int CarType;

    [ProtoMember(3)]
    public int Cost;

    [ProtoMember(4)]
    public string PrefabName;

    [ProtoMember(5)]
    public int Usd;

    [ProtoMember(6)]
    public int MainWeapon;

    [ProtoMember(7)]
    public string SkillIcon;

    [ProtoMember(8)]
    public float SkillCD;

    public CarData()
    {
    }

    /// <summary>
    /// Returns a new object rather than filling this one, so any instance, even a blank one, can
    /// serve as the caller.
    /// </summary>
    public CarData GetData(DataRow r)
    {
        CarData _m_CarData = new CarData();
        _m_CarData.Id = r.Pull(_m_CarData.Id);
        _m_CarData.CarType = r.Pull(_m_CarData.CarType);
        _m_CarData.Cost = r.Pull(_m_CarData.Cost);
        _m_CarData.PrefabName = r.Pull();
        _m_CarData.Usd = r.Pull(_m_CarData.Usd);
        _m_CarData.MainWeapon = r.Pull(_m_CarData.MainWeapon);
        _m_CarData.SkillIcon = r.Pull();
        _m_CarData.SkillCD = r.Pull(_m_CarData.SkillCD);

        return _m_CarData;
    }

    public CarData Clone()
    {
        return new CarData
        {
            Id = Id,
            CarType = CarType,
            Cost = Cost,
            PrefabName = PrefabName,
            Usd = Usd,
            MainWeapon = MainWeapon,
            SkillIcon = SkillIcon,
            SkillCD = SkillCD,
        };
    }
}
