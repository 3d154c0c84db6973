/*
 * Holds one chapter record for protobuf-net, built from a DataRow by GetData and copied by Clone.
 * GetData ignores the instance it runs on, so a blank one can call it.
 */
using ProtoBuf;

[ProtoContract]
public class ChapterData
{
  /// <summary>
  /// Tags 1 to 9 must stay unique and unchanged for existing serialized data to decode into the
  /// same fields.
  /// </summary>
  [ProtoMember(1)]
  public int Id;

  [ProtoMember(2)]
  public string Ball;

  [ProtoMember(3)]
  public int MaxBall;

  [ProtoMember(4)]
  public int MinBall;

  [ProtoMember(5)]
  public int ChapterType;

  [ProtoMember(6)]
  public string PrefabName;

  [ProtoMember(7)]
  public int RewardBallCount;

  [ProtoMember(8)]
  public float MinBallHPRatio;

  [ProtoMember(9)]
  public float MaxBallHPRatio;

  public ChapterData()
  {
  }

  public ChapterData GetData(DataRow r)
  {
    ChapterData chapterData = new ChapterData();
    // Pull gets no column key, so the order of these calls decides which value lands in which
    // field.
    chapterData.Id = r.Pull(chapterData.Id);
    chapterData.Ball = r.Pull();
    chapterData.MaxBall = r.Pull(chapterData.MaxBall);
    chapterData.MinBall = r.Pull(chapterData.MinBall);
    chapterData.ChapterType = r.Pull(chapterData.ChapterType);
    chapterData.PrefabName = r.Pull();
    chapterData.RewardBallCount = r.Pull(chapterData.RewardBallCount);
    chapterData.MinBallHPRatio = r.Pull(chapterData.MinBallHPRatio);
    chapterData.MaxBallHPRatio = r.Pull(chapterData.MaxBallHPRatio);

    return chapterData;
  }

  public ChapterData Clone()
  {
    return new ChapterData
    {
      Id = Id,
      Ball = Ball,
      MaxBall = MaxBall,
      MinBall = MinBall,
      ChapterType = ChapterType,
      PrefabName = PrefabName,
      RewardBallCount = RewardBallCount,
      MinBallHPRatio = MinBallHPRatio,
      MaxBallHPRatio = MaxBallHPRatio,
    };
  }
}
