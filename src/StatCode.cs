/*
 * Defines the event names and tag values used when reporting gameplay statistics. Most constants
 * are event name strings. The GAME_OPEN_ENTRANCE values are the strings "1" to "4", while the
 * VOXEL_MODEL_GET_ENTRANCE values are the ints 1 to 5, so each group must be passed with its
 * matching type. The System import exists only for the String alias, which is the same type as
 * string.
 */
using System;

/// <summary>
/// All members are const, so C# copies each value into the code that uses it, and a changed value
/// only takes effect once those users are recompiled. Several names do not match their values. For
/// example, VOXEL_NEW_CONTENTS_SHOW is "voxel_news_show" and VOXEL_UPDATE_REWARD_CLAIM is
/// "voxel_update_info_click". The two ad trigger events also have no voxel_ prefix. Report data
/// should therefore be matched by value rather than by constant name.
/// </summary>
public class StatCode
{
	/** 游戏启动 */
	public const String VOXEL_GAME_OPEN = "voxel_game_open";
	/** 游戏启动入口tag：推荐入口 */
	public const String GAME_OPEN_ENTRANCE_RECOMMEND = "1";
	/** 游戏启动入口tag：discover入口 */
	public const String GAME_OPEN_ENTRANCE_DISCOVER = "2";
	/** 游戏启动入口tag：我的作品入口 */
	public const String GAME_OPEN_ENTRANCE_MYWORK = "3";
	/** 游戏启动入口tag：新手引导入口 */
	public const String GAME_OPEN_ENTRANCE_BEGINNER_GUIDE = "4";
	/** 玩家获得的金币数量 */
	public const String VOXEL_COIN = "voxel_coin";
	/** 完成上色 */
	public const String VOXEL_COLOR_FINISH = "voxel_color_finish";
	/** 商店打开 */
	public const String VOXEL_SHOP_SHOW = "voxel_shop_show";
	/** 从商店购买模型 */
	public const String VOXEL_SHOP_BUY = "voxel_shop_buy";
	/** 错误引导曝光 */
	public const String VOXEL_GUIDE_SHOW = "voxel_guide_show";
	/// <summary>
	/// Belongs to the shop group next to VOXEL_SHOP_SHOW and VOXEL_SHOP_BUY, and its value repeats
	/// that group's voxel_shop_ prefix.
	/// </summary>
	public const String VOXEL_SHOP_CLICK ="voxel_shop_click";
	/** game内的评分tips数量及来源（开始游戏/胜利） */
	public const String VOXEL_RATE_SHOW = "voxel_rate_show";
	/** finish界面5星引导 **/
	public const String VOXEL_STAR_SHOW = "voxel_star_show";
	/** finish界面双倍金币引导入口show */
	public const String VOXEL_DOUBLE_SHOW = "voxel_double_show";
	/** finish界面双倍金币引导入口解锁按钮 */
	public const String VOXEL_DOUBLE_CLICK = "voxel_double_click";
	/** 赢宝箱事件 */
	public const String VOXEL_BOX = "voxel_box";
	/* 解锁模型事件 */
	public const String VOXEL_MODEL_GET = "voxel_model_get";

	/* 解锁模型事件入口 */
	/** 商城 */
	public const int VOXEL_MODEL_GET_ENTRANCE_BUY = 1;
	/** 宝箱 */
	public const int VOXEL_MODEL_GET_ENTRANCE_CHEST = 2;
	/** 视频 */
	public const int VOXEL_MODEL_GET_ENTRANCE_VIDEO = 3;
	/** 订阅*/
	public const int VOXEL_MODEL_GET_ENTRANCE_SUBSCRIPTION = 4;
	/** 新手*/
	public const int VOXEL_MODEL_GET_ENTRANCE_BEGINNER = 5;

	/** 无网络 */
	public const String VOXEL_NONETWORK = "voxel_nonenetwork";
	/** 关闭界面,传入当前界面类型 */
	public const String VOXEL_EXIT = "voxel_exit";
	/** 任务详情按钮点击 */
	public const String VOXEL_MISSION = "voxel_mission";
	/** 赢家rate按钮点击，输家没有此事件（GP存在不统计） */
	public const String VOXEL_RATE = "voxel_rate";
	/** 开始游戏界面howtocolor按钮点击 */
	public const String VOXEL_HOWTOCOLOR = "voxel_howtocolor";
	/** 开始游戏界面locate按钮点击 */
	public const String VOXEL_LOCATE = "voxel_locate";
	/** 胜利界面show */
	public const String VOXEL_HAPPY_SHOW = "voxel_happy_show";
	/** 胜利界面picon点击此次游戏开始按钮 */
	public const String VOXEL_HAPPY_START = "voxel_happy_start";
	/** 开始游戏界面开始按钮点击 */
	public const String VOXEL_COLOR_START = "voxel_color_start";
	/** finish界面replay（非tag标签）点击 */
	public const String VOXEL_REPLAY = "voxel_replay";
	/** finish界面continue（非tag标签）点击 */
	public const String VOXEL_CONTINUE = "voxel_continue";
	/** finish界面图标了downloa图标点击 */
	public const String VOXEL_MODEL_DOWNLOAD = "voxel_model_download";
	/** finish界面离开胜利界面favorite */
	public const String VOXEL_FAVORITE = "voxel_favorite";
	/** finish界面share（非tag标签）点击 */
	public const String VOXEL_SAVE = "voxel_save";
	/** finish界面share到facebook */
	public const String VOXEL_SAVE_FB = "voxel_save_fb";
	/** finish界面输入outgram */
	public const String VOXEL_SAVE_INS = "voxel_save_ins";
	/** finish界面输入分享到其他 */
	public const String VOXEL_SAVE_OTHER = "voxel_save_other";
	/** 日历登陆物品任务show */
	public const String VOXEL_DAILY_SHOW = "voxel_daily_show";
	/** scren界面转换事件 */
	public const String VOXEL_SCREEN_TRANSITION = "voxel_screen_transition";
	/** 完美上色&其他模型上色&下载模型（解锁模型）界面 */
	public const String VOXEL_MODEL_LIST = "voxel_model_list";
	/** mainmenu界面feed卡片show次数 */
	public const String VOXEL_NEW_CONTENTS_SHOW = "voxel_news_show";
	/** 提示有新版本需要更新的弹窗展示次数 **/
	public const String VOXEL_VERSION_UPDATE_SHOW = "voxel_update_prompt_show";
	/** 提示有新版本需要更新的dialog弹窗点击更新次数 **/
	public const String VOXEL_VERSION_UPDATE_GP = "voxel_update_prompt_gp";

	/** 玩家通过设置界面更新按钮手动检查的次数 **/
	public const String VOXEL_VERSION_UPDATE_CHECK_BY_USER = "voxel_update_check";

	/** 提示语新版本更新奖励展示 **/
	public const String VOXEL_UPDATE_REWARD_SHOW = "voxel_update_info_show";
	/** 提示语新版本更新奖励领取 **/
	public const String VOXEL_UPDATE_REWARD_CLAIM = "voxel_update_info_click";

	/** 全屏广告触发事件 **/
	public const String VOXEL_FULLSCREEN_TRIGGER = "ad_full_trigger";
	/** 视频广告触发事件 **/
	public const String VOXEL_VIDEO_TRIGGER = "video_trigger_show";

	/** 订阅引导弹窗show **/
	public const String VOXEL_SUBSCRIPTION_SHOW = "voxel_subscription_show";
	/** 订阅引导弹窗点击tryit **/
	public const String VOXEL_SUBSCRIPTION_CLICK = "voxel_subscription_click";
	/** 订阅引导弹窗点击x按钮close **/
	public const String VOXEL_SUBSCRIPTION_CLOSE = "voxel_subscription_close";
	/** 订阅之后的第一次游戏进入 **/
	public const String VOXEL_SUBSCRIPTION_FIRST = "voxel_subscription_first";

	/** 恶意应用出现界面eventShow（个数！=实际展示次数） **/
	public const String VOXEL_WARNING_SHOW = "voxel_warning_show";

	/** （盲盒）宝箱奖励界面eventShow（个数！=实际展示次数）  show  **/
	public const String VOXEL_SPECIAL_SHOW = "voxel_special_show";
	/** （盲盒）宝箱奖励界面点击tryit **/
	public const String VOXEL_SPECIAL_CLICK = "voxel_special_click";
	/** （盲盒）宝箱奖励界面点击叉叉关闭 **/
	public const String VOXEL_SPECIAL_CLOSE = "voxel_special_close";

	/** 未读红点出现继而弹出新闻列表的新闻弹窗show次数 **/
	public const String VOXEL_GAME_NEWS_SHOW = "voxel_feedgamenews_show";
	/** 未读红点出现继而弹出奖励弹窗的show次数 **/
	public const String VOXEL_GAME_NEWS_REWARDS_SHOW = "voxel_feedreward_show";
	/** 未读红点出现继而弹出新闻列表的新闻弹窗，点击X的次数 **/
	public const String VOXEL_GAME_NEWS_CLOSE = "voxel_feedgamenews_close";
	/** 未读红点出现继而弹出奖励弹窗的，点击X的次数 **/
	public const String VOXEL_GAME_NEWS_REWARDS_CLOSE = "voxel_feedreward_close";
	/** 设置界面中新内容提示开关按钮切换状态 **/
	public const String VOXEL_GAME_NEWS_SETTING_SWITCH = "voxel_feedsetting_switch";
	/** 新闻列表item点击事件 **/
	public const String VOXEL_GAME_NEWS_CLICK = "voxel_feednews_click";
}
