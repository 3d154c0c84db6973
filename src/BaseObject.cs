/// <summary>
/// Enumerations shared across the game: UGUI element kinds, the UI toolkit choice, asset
/// categories, POST encoding, ad formats, ad networks and the states of one ad unit.
/// </summary>
public enum eUGUIType
{
    Text,// Text
    Image,// Sprite
}

public enum eUIType
{
    NGUI = 0,
    UGUI,
}

public enum eAssetType
{
    Prefab = 0,
    Text,
    Character,
    Effect,
    Texture,
    Audio,
    Anim,
    UI,
    AssetBundle,
    Localization,
    Shader,
    UpdateFile,
}

public enum ePOST
{
    Form = 0,
    Body,
}

public enum eADType
{
    RewardedVideoAD,
    BannerAD,
    InterstitialAD,// 插屏
    NativeAD,
}

public enum eADPlatformType
{
    GP,  // GooglePlayStore
    Unity, // UnitAds
    Facebook,
    Applovin,
    Any,
}

/// <summary>
/// One ad unit moves through these states: waiting to load, loading, ready, showing, or failed to
/// load.
/// </summary>
public enum eADUnitState
{
    WaitToLoad,
    Loading,
    Ready,
    Showing,
    LoadFail,
}
