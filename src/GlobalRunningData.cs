/*
 * Static state for the current run and the player settings, readable by any code without an
 * instance.
 */
using UnityEngine;

public class GlobalRunningData
{
	public static int curScore;
	public static float curProgress;

	public static int curDiamond;
	
	public static float curPlayTime;
	public static int continueWinCount; // 连胜次数
	public static float totalPlayTime;
	public static bool isWudi;  //是否是无敌模式
	public static int completeTime;  // 当进度条达到100%时，得到的分数
	public static bool vibrateSwitch;
	public static bool soundSwitch;
	public static bool hasRemoveAds;
	
	public static bool isDebug; // 自动进度100%

	
	// 闯关游戏结束时，清理数据
	/// <summary>
	/// totalPlayTime curPlayTime curScore curProgress
	/// </summary>
	public static void ClearSingleGame()
	{
		// Also clears curDiamond. continueWinCount, completeTime and the switches keep their
		// values across runs.
		totalPlayTime = 0;
		curPlayTime = 0;
		curScore = 0;
		curProgress = 0;
		curDiamond = 0;
	}
}
