/*
 * Holds a chapter record with the same fields, types and protobuf tags as ChapterData, so both
 * encode to the same wire layout and serialized bytes can be read as either. GetData and Clone
 * work the same way, each returning a new object.
 */
using ProtoBuf;

[ProtoContract]
public class ChapterDataOld
{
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

  public ChapterDataOld()
  {
  }

  public ChapterDataOld GetData(DataRow r)
  {
    ChapterDataOld chapterData = new ChapterDataOld();
    // Numeric fields pass their fresh default (0 or 0f) to Pull, and string fields call it without
    // arguments; the call order follows the field order.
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

  public ChapterDataOld Clone()
  {
    // The copy is shallow; the shared strings cannot change, since .NET strings are immutable.
    return new ChapterDataOld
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
