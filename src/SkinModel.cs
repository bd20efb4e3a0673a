/*
 * Builds the ordered skin catalogue: a fixed DEFAULT entry first, then one SkinData per row of the
 * same sheet AchievementManager reads, so skin ids and achievement ids match. SkinView creates its
 * items in this list order.
 */
using System.Collections.Generic;
using SimpleJSON;

public class SkinData{
	public string id;
	public string explain;  // 错误说明
	public string str;
	public AchieveType achieveType;
	public int arg;    // 成就具体要求
	
	public string skinId;    // 贴图id
	public bool showBar;   // 进度条显示
	
	

	public SkinData(string _id, string _explain, string _str, int _achieveType, int _arg, string _skinId, int _showBar)
	{
		id = _id;
		explain = _explain;
		str = _str;
		achieveType = (AchieveType) _achieveType;
		arg = _arg;
		skinId = _skinId;
		// Only the value 1 turns on the progress bar; any other value leaves it off.
		showBar = _showBar==1;
	}
}

public class SkinModel : Singleton<SkinModel>
{
	public List<SkinData> skinList;         // 识别成就的皮肤仓库
	public List<string> ownedList;          // 拥有的皮肤列表, 从成就那里获取
	public void Init()
	{
		skinList = new List<SkinData>();
		// Uses type 0, arg 0 and texture tex_default. It is owned only when DEFAULT is in the
		// achieved list.
		SkinData defaultSkin = new SkinData("DEFAULT", string.Empty, string.Empty, 0, 0, "tex_default",0);
		skinList.Add(defaultSkin);

		JSONArray sheet = ResourceManager.LoadSheet("data_string_skin");
		for (int i = 0; i < sheet.Count; i++)
		{
			string id = (string) sheet[i]["id"];
			string explain = (string) sheet[i]["explain"];
			// The text column is chosen by GameConstants.CUR_LANGUAGE.
			string str = (string) sheet[i][GameConstants.CUR_LANGUAGE];
			int achieveType = (int) sheet[i]["type"];
			int condition = (int) sheet[i]["condition"];
			string skinId = (string) sheet[i]["skin_id"];
			int showProgress = (int) sheet[i]["show_progress"];

			SkinData skin = new SkinData(id, explain, str, achieveType, condition, skinId, showProgress);
			skinList.Add(skin);
		}
		
		// 刷新已拥有皮肤列表
		RefreshOwned();

	}

	public void RefreshOwned()
	{
		// Stores the list object itself, so ids added later by AchievementManager appear here
		// without calling this again.
		ownedList = SingletonManager<AchievementManager>.Instance.GetAchievedList();
	}
}
