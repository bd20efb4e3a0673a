/// <summary>
/// Holds string constants that name resources. These include folder prefixes for config sheets,
/// view and item prefabs, obstacles, effects, materials, textures, sprites and ads configs.
/// Alongside them are the config sheet names and the JSON key "array", the ads config names split
/// by Android or iOS and by debug or release, and sound clip names. Each folder prefix ends in a
/// slash, so a resource name can be appended directly. BALL_SKIN_TEXTURES and BALL_SKIN_MATERIAL
/// repeat TEXTURES_PATH and MATERIAL_PATH with a Ball subfolder added.
/// </summary>
public class ResourceDef
{

	public const string SHEET_DIR = "Excel2Json/";
	public const string EXCEL_KEY = "array";

	public const string CONFIG_MODEL = "model";
	public const string CONFIG_DIFFICULTY = "data_obstacle_difficulty";
	public const string CONFIG_LEVEL_OBSTACLE = "data_level_obstacle";
	public const string CONFIG_LEVEL_COLOR = "color_theme_Sheet1";
	public const string CONFIG_GAME_CONSTANTS = "data_game_config";
	public const string CONFIG_STRING_SKIN = "data_string_skin";
	public const string CONFIG_STRING_STRING = "data_string";

	//   prefab view
	public const string VIEW_PATH = "Prefab/View/";
	public const string VIEW_ITEM_PATH = "Prefab/View/Item/";
	public const string OBSTACLE_PATH = "Prefab/Obstacle/";

	//  特效view
	public const string EFFECT_PATH = "Prefab/Effects/";

	public const string MATERIAL_PATH = "Materials/";
	public const string TEXTURES_PATH = "Textures/";
	public const string SPRITES_PATH = "Sprites/";
	public const string ADS_CONFIG_PATH = "AdsConfig/";

	//   道具
	public const string BALL_SKIN_TEXTURES = "Textures/Ball/";
	public const string BALL_SKIN_MATERIAL = "Materials/Ball/";

	public const string ADS_CONFIG_ANDROID_DEBUG = "ads_config_android_debug";
	public const string ADS_CONFIG_ANDROID_RELEASE = "ads_config_android_release";
	public const string ADS_CONFIG_IOS_DEBUG = "ads_config_ios_debug";
	public const string ADS_CONFIG_IOS_RELEASE = "ads_config_ios_release";

	/* 音效资源常量 */
	public const string SOUND_BUTTON = "button";
	public const string SOUND_CRUSH = "crush_";
	public const string SOUND_DOWN = "down_";
	public const string SOUND_FIREWORKS = "fireworks";
	public const string SOUND_JUMP = "jump";
	public const string SOUND_SLOW = "slow";
	public const string SOUND_BOTTOM = "bottom";
	public const string SOUND_ELECTRIC = "eletic";
}
