/*
 * Gathers the compile-time constants the game reads: ad unit identifiers, service endpoints,
 * design resolution, framework UI type and language, Unity tag names, and tuning numbers for cars,
 * money, balls and bullets. Because these are const, each value is copied into its callers at
 * compile time, so changing one requires recompiling every assembly that uses it.
 */
using CFramework;

public class Const
{
    //广告ID
    public const string BANNER_AD1 = "YOUR_BANNER_AD_UNIT_ID";
    public const string INTERSTITIAL_ThreeTime = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public const string REWARD_VIDEO_OfflineReward = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string REWARD_VIDEO_BuyMoney = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string REWARD_VIDEO_Upgrade = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string REWARD_VIDEO_ChapterReward = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string REWARD_VIDEO_Reborn = "YOUR_REWARD_VIDEO_AD_UNIT_ID";

	public const string WEB_SERVICE = "http://127.0.0.1:3000/money";
	
	public const string MAIL_ADDRESS = "contact@mail.example";

    public const string APP_NAME = "";
    public const int APP_WIDTH = 720;   //设计宽
    public const int APP_HEIGHT = 1280; //设计高
    //游戏密钥
    public const string APP_SECRET = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
    //UI类型
    public const eUIType UITYPE = eUIType.UGUI;
    //语言
    public const eLanguage APP_LANG = eLanguage.En;
    //每帧最多加载的资源
    public const int MAX_LOAD = 2;

	/// <summary>
	/// These strings must match tags defined in the Unity project exactly, since tag comparisons
	/// are plain string matches.
	/// </summary>
	public const string LEFT_WALL_TAG="LeftWall";
	public const string RIGHT_WALL_TAG="RightWall";
	public const string BULLET_TAG="Bullet";
    public const string CAR_TAG = "Car";
    public const string GROUND_TAG = "Ground";
	public const string BALL_TAG = "Ball";
	public const string BALL_FirstCreatedTAG = "FirstCreatedBall";
	
	public const float REBOUND_SPD = 6f;
    public const int INIT_LVLUP_NEEDED_BALLS = 10;

	public const int TUTORIAL_CHAPTER_ID = 0;
    public const int TUTORIAL_CAR_ID = 2;
    public const float INIT_CAR_GOLD = 300;
    public const float CAR_GOLD_INCREASE_VALUE = 2;
	public const float MONEY_COUNT = 0.1f;
	public const int WatchVideoMoneyDown = 100;
	public const int WatchVideoMoneyUp = 2000;
	public const int CanBuyMoneyLevel = 3;
	public const int CanBuyMoneyTime = 6;
	public const int CanShowUpgradeBtn = 6;

    /// <summary>
    /// Min 0.5 and Max 1.5 bound a ratio; keep Min below Max when tuning them.
    /// </summary>
    public const float BallNumByLvRatioMax = 1.5f;
    public const float BallNumByLvRatioMin = 0.5f;

    public const float BulletSpeedInit = 0.098997496f;
    public const float BulletSpeedDeleteRate = 0.4010025f;

    /// <summary>
    /// 3001 is one past Unity's Transparent queue of 3000, so materials using it draw after
    /// standard transparent geometry.
    /// </summary>
    public const int UIRendererQueue = 3001;
}
