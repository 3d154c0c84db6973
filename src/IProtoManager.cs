/// <summary>
/// Manager contract that exposes the game's DataSources through GetData, on top of the base
/// lifecycle.
/// </summary>
public interface IProtoManager : IBaseManager
{
    DataSources GetData();
}
