/// <summary>
/// Holds game-wide tuning values, ad ids and key strings. const members are fixed, while the static
/// fields (speeds, gravity, ad intervals and ad ids) can be reassigned at runtime. Init only calls
/// ConfigManager's Initialize.
/// </summary>
public static class GameConstants
{
    /// <summary>
    /// SkinModel reads skin text from the sheet column with this name, so it must match a column
    /// header.
    /// </summary>
    public static string CUR_LANGUAGE = "English";
	public const float DEFAULT_OBSTACLE_ROTATE_SPEED = 1.6f;
	public const float DEFAULT_OBSTACLE_WIDTH = 2.5f;
	public const float DEFAULT_OBSTACLE_GAP = 3.5f;
	public static float DEFAULT_HORIZONTAL_SPEED = 10f;
	public static float DEFAULT_VERTICAL_GRAVITY = 80f;
	/// <summary>
	/// Has no initializer, so it is 0 until something assigns it.
	/// </summary>
	public static float DEFAULT_CRUSH_SPEED;
	public const float DEFAULT_DOWN_GRAVITY = 17f;
	public const float DEFAULT_UP_GRAVITY = 115f;
	public const float DEFAULT_UP_SPEED = 15f;
	public const float DEFAULT_CRUSH_UP_SPEED = 20f;
	public const float DEFAULT_UP_DISTANCE = 7f;
	public const float DEFAULT_UP_SINGLE = 25f;
	public const float DEFAULT_MAX_SPEED = 12.0f;
	public const float DEFAULT_SLOW_SPEED = 1f;
	public const float DEFAULT_SLOW_ROTATE_SPEED = 0.5f;
	
	// 加速级配置参数
	public static float DEFAULT_SUPER_SPEED = 24f;
	public static float DEFAULT_SLOW_TIME = 1.5f;
	public static float DEFAULT_VERTICAL_GRAVITY_SUPER = 170.0f;
	
	
	// 来自配置表
	public static int CF_FIRST_MARK_LEVEL = 6;
	public static int CF_MARK_INTERVAL_WIN = 2;
	public static int CF_SHOW_AD_LEVEL_INTERVAL = 3;
	public static float CF_SHOW_AD_TIME = 60f;
	public static int CF_SHOW_AD_FIRST_LEVEL = 4;
	public static int CF_EFFECTIVE_TIME_FOR_AD = 8;
	
	public const int DIFFICULT_COUNT = 4;
	
	public const int TARGET_FRAME = 60;
	public const float BALL_POSY = 5f;
	public const float PILLAR_POSY = 1f;
	public const float CAMERA_POSY = 6f;
	public const float BACKGROUND_POSY = -23f;
	public const int REWARD_DEFEND = 3;
	
	
	/// <summary>
	/// These are key strings, not values. They name config entries and must match those entries
	/// exactly as spelled.
	/// </summary>
	public const string CONFIG_HORIZONTAL_SPEED = "config_herizon_speed";
	public const string CONFIG_VERTICAL_GRAVITY = "config_vertical_gravity";
	public const string CONFIG_CRUSH_SPEED = "config_crush_speed";
	public const string CONFIG_SUPER_SPEED = "config_super_speed";
	public const string CONFIG_SLOW_TIME = "config_slow_time";
	public const string CONFIG_VERTICAL_GRAVITY_SUPER = "config_vertical_gravity_super";

	// 广告配置相关
	public static string ADS_APPID;
	public static string ADS_BANNER;
	public static string ADS_INTERSTITIAL;
	public static string ADS_REWARDED_VIDEO;
	public static string ADS_NATIVE_ADVANCED;

	
	/// <summary>
	/// 初始化加载配置表中数据（value2 value3 value4）
	/// </summary>
	public static void Init()
	{
		Singleton<ConfigManager>.Instance.Initialize();
	}
	
}
