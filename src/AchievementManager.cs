/*
 * Tracks which achievements the player has reached; each achievement id is also the id of an
 * unlockable skin. Initialize builds one threshold table per AchieveType from the skin sheet, then
 * marks saved ids as achieved using their five-letter prefix. AchieveSomeThing checks a reported
 * value against every unmet threshold of one type, and saves and broadcasts each unlock.
 * AchieveDiamond marks a bought skin without a broadcast. achievedList is handed out by reference,
 * so SkinModel's owned list sees later additions.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One achievement row holds its id, its AchieveType and the threshold arg that a reported value
/// must reach. Nothing here sets hasAchieved back to false once it becomes true.
/// </summary>
public class AchieveData
{
    public string id;
    public AchieveType achieveType;
    public int arg;
    public bool hasAchieved;   // 只做首次，不记录下次成就达成后更新自己，直接判断自己是否已经成就达成即可

    public AchieveData(string _id, AchieveType _achieveType, int _arg)
    {
        id = _id;
        achieveType = _achieveType;
        arg = _arg;
    }
}

public class AchievementManager : SingletonManager<AchievementManager>
{
	/// <summary>
	/// Holds the ids reached so far, in unlock order, plus DEFAULT when saved data exists.
	/// GetAchievedList returns this list as it is.
	/// </summary>
	private List<string> achievedList;
	
	// 需要进行判定的成就类型
	private Dictionary<AchieveType, Dictionary<string,AchieveData>> achieveDic;
	
	private const string AC_KEY_WORD_CROSS = "CROSS";
	private const string AC_KEY_WORD_SCORE = "SCORE";
	private const string AC_KEY_WORD_REACH = "REACH";
	private const string AC_KEY_WORD_LOGIN = "LOGIN";
	private const string AC_KEY_WORD_NODIE = "NODIE";
	private const string AC_KEY_WORD_TOTAL = "TOTAL";
	private const string AC_KEY_WORD_DIAMO = "DIAMO";
	
	public override void Initialize()
	{
		// 记录已达成的成就
		achievedList = new List<string>();
		achieveDic = new Dictionary<AchieveType, Dictionary<string, AchieveData>>()
		{
			{AchieveType.CrossObstacle, new Dictionary<string, AchieveData>()},
			{AchieveType.GetScorePerLv, new Dictionary<string, AchieveData>()},
			{AchieveType.ReachLv, new Dictionary<string, AchieveData>()},
			{AchieveType.PlayInRow, new Dictionary<string, AchieveData>()},
			{AchieveType.PassLvWithoutDie, new Dictionary<string, AchieveData>()},
			{AchieveType.GetScoreWhole, new Dictionary<string, AchieveData>()},
			{AchieveType.CostDiamond, new Dictionary<string, AchieveData>()},
		};
		
		
		
		// 准备好字典，添加成就类别解析
        var sheet = ResourceManager.LoadSheet("data_string_skin");
        for (int i = 0; i < sheet.Count; i++)
        {
            string id = (string) sheet[i]["id"];
            int achieveType = (int) sheet[i]["type"];
            int condition = (int) sheet[i]["condition"];

            // Each sheet row goes into the table for its type column, keyed by id. A repeated id
            // within one type would make Add throw, so ids must be unique per type.
            achieveDic[(AchieveType) achieveType].Add(id, new AchieveData(id, (AchieveType) achieveType, condition));
        }
		
        // 从本地获取已解锁的成就信息
        List<string> localAchieved = GameData.GetInstance().GetList("gd_achieved_str");
        // With no saved ids the method ends here. achievedList stays empty and every hasAchieved
        // stays false.
        if (localAchieved == null || localAchieved.Count < 1)
        {
            return;
        }
        
		// DEFAULT matches the first entry SkinModel builds, so the starting skin counts as owned.
		achievedList.Add("DEFAULT");

		// 操作解析成就钥匙词并记录，方便射击后做判断
        for (int i = 0; i < localAchieved.Count; i++)
        {
        	achievedList.Add(localAchieved[i]);
            // The first five characters pick the type table, so every saved id needs at least five
            // characters and must exist in the table its prefix selects. An id with an unknown
            // prefix is still listed but marks no entry.
            switch (localAchieved[i].Substring(0,5))
            {
                case AC_KEY_WORD_CROSS:
                    achieveDic[AchieveType.CrossObstacle][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_SCORE:
                    achieveDic[AchieveType.GetScorePerLv][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_REACH:
                    achieveDic[AchieveType.ReachLv][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_LOGIN:
                    achieveDic[AchieveType.PlayInRow][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_NODIE:
                    achieveDic[AchieveType.PassLvWithoutDie][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_TOTAL:
                    achieveDic[AchieveType.GetScoreWhole][localAchieved[i]].hasAchieved = true;
                    break;
                case AC_KEY_WORD_DIAMO:
                    achieveDic[AchieveType.CostDiamond][localAchieved[i]].hasAchieved = true;
                    break;
            }
        }
	}

	/// <summary>
	/// Unlocks every entry of aType whose threshold is at or below arg, so one call can unlock
	/// several. For example, with thresholds 10, 50 and 100 and arg 60, the 10 and 50 entries
	/// unlock if they were not reached before. Each unlock is appended to the list, saved under
	/// gd_achieved_str and sent as UnLockNewAchieve with its id.
	/// </summary>
	public void AchieveSomeThing(AchieveType aType, int arg)
	{
		Debug.Log(">>>检测成就：" + aType + ":" + arg);
		bool isNewAchieved = false;
		string achieveId = string.Empty;

		Dictionary<string, AchieveData> dic = achieveDic[aType];
		if (dic == null)
		{
			return;
		}
		foreach (var kv in dic)
		{
			if (kv.Value.hasAchieved)
			{
				continue;
			}
			if (arg >= kv.Value.arg)
			{
				// Only the entry object changes, not the dictionary, so updating it inside the
				// foreach is allowed.
				kv.Value.hasAchieved = true;
				isNewAchieved = true;
				achieveId = kv.Value.id;
				achievedList.Add(achieveId);
				GameData.GetInstance().AddListItem("gd_achieved_str", achieveId);
				EventSingleton<EventManager>.Instance.dispatchEvent(EventName.UnLockNewAchieve,achieveId);
			}
		}

		// isNewAchieved only drives this log line.
		if (isNewAchieved)
		{
			Debug.Log(">>>新达成成就：" + aType + ":" + arg);
		}
	}

	/// <summary>
	/// Marks a CostDiamond skin as bought after SkinItem has taken the diamonds; the id must be a
	/// key of the CostDiamond table. Unlike AchieveSomeThing, it sends no UnLockNewAchieve, and the
	/// calling SkinItem sets its own state afterwards.
	/// </summary>
	public void AchieveDiamond(string id)
	{
		Dictionary<string, AchieveData> dic = achieveDic[AchieveType.CostDiamond];
		if (dic[id].hasAchieved)
		{
			return;
		}
		dic[id].hasAchieved = true;
		achievedList.Add(id);
		GameData.GetInstance().AddListItem("gd_achieved_str", id);
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers see later unlocks.
	/// </summary>
	public List<string> GetAchievedList()
	{
		return achievedList;
	}


}
