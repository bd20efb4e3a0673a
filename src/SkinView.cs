/*
 * Shows the skin grid and the explanation popup. OnInit creates one SkinItem per SkinModel entry
 * in list order, so itemList[i] pairs with skinList[i], and SetUseSkin and UnLockNewAchieve rely
 * on that pairing. The skin in use is saved by entry id under gd_cur_use_skin, and its texture id
 * is passed on through SkinController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinView : UIBase
{
	private GameObject objExplain;

	private GameObject objBtnClose;
	private GameObject objContent;
	
	private Text txtExplain;
	
	private GameObject objProgress;
	private Image imgBar;
	private Text txtProgress;

	private GameObject skinItemPrefab;
	
	private List<SkinItem> itemList;

	private const string DEFAULT_SKIN = "tex_default";

	public override void OnInit()
	{
		base.OnInit();
		objExplain = Root.FindChild("Explain");
		txtExplain = objExplain.GetChildComponent<Text>("More/ExplainTxt");
		objBtnClose = Root.FindChild("Content/BtnClose");
		UITrigger.Get(objBtnClose,true).onClick = OnClickBtnClose;
		objContent = Root.FindChild("Content/Scroll View/Viewport/Content");
		skinItemPrefab = ResourceManager.LoadPrefab("Prefab/View/Item/SkinItem", false);

		objProgress = objExplain.FindChild("More/Progress");
		imgBar = objProgress.GetChildComponent<Image>("Bar");
		txtProgress = objProgress.GetChildComponent<Text>("Text");
		objExplain.SetActive(false);
		InitItems();
	}

	public override void OnShow(object param = null)
	{
		// firstSet forces the saved skin to be marked Using even when it equals the stored id,
		// because items start only as Selectable or Locked.
		string curSkin = GameData.GetInstance().GetString("gd_cur_use_skin","DEFAULT");
		SetUseSkin(curSkin, true);
	}

	private void InitItems()
	{
		// 根据列表生成皮肤列表
		var sheet = Singleton<SkinModel>.Instance.skinList;
		itemList = new List<SkinItem>();
		for (int i = 0; i < sheet.Count; i++)
		{
			var item = Object.Instantiate(skinItemPrefab);
			item.GetComponent<SkinItem>().Init(this, objContent.transform,sheet[i]);
			itemList.Add(item.GetComponent<SkinItem>());
		}
	}

	/// <summary>
	/// itemList 是按顺序排列的
	/// </summary>
	/// <param name="id"></param>
	public void SetUseSkin(string id, bool firstSet=false)
	{
		// 记录使用过的皮肤，取消原本使用的
		string oldId = GameData.GetInstance().GetString("gd_cur_use_skin");
		Debug.Log(">>>oldId:"+oldId);
		Debug.Log(">>>Id:"+id);
		// After the first show, choosing the skin already in use again does nothing.
		if (id == oldId && !firstSet)
		{
			return;
		}
		GameData.GetInstance().SetString("gd_cur_use_skin",id);
		
		// Both lists share the same index. The match becomes Using and its texture is applied, and
		// the old skin drops back to Selectable. On the first set, no old skin is reset.
		for (int i = 0; i < itemList.Count; i++)
		{
			if (Singleton<SkinModel>.Instance.skinList[i].id == id)
			{
				itemList[i].SetItemState(SkinState.Using);
				EventSingleton<SkinController>.Instance.ApplyUseSkin(Singleton<SkinModel>.Instance.skinList[i].skinId);
			}
			if (Singleton<SkinModel>.Instance.skinList[i].id == oldId && !firstSet)
			{
				itemList[i].SetItemState(SkinState.Selectable);
			}
		}
	}

	public void ShowExplain(string str)
	{
		objExplain.SetActive(true);
		txtExplain.text = str;
		objProgress.SetActive(false);
	}

	public void ShowExplainWithBar(string str, int curValue, int total)
	{
		objExplain.SetActive(true);
		txtExplain.text = str;
		objProgress.SetActive(true);
		txtProgress.text = string.Format("{0}/{1}", curValue, total);
		// Fill is the ratio computed as a float, so 12 of 30 gives 0.4.
		imgBar.fillAmount = (curValue * 1.0f) / total;
	}

	public void HideExplain()
	{
		objExplain.SetActive(false);
	}

	public void UnLockNewAchieve(string id)
	{
		// Marks the matching cell Selectable, so an unlock shows at once while the screen exists.
		for (int i = 0; i < Singleton<SkinModel>.Instance.skinList.Count; i++)
		{
			if (Singleton<SkinModel>.Instance.skinList[i].id == id)
			{
				itemList[i].SetItemState(SkinState.Selectable);
			}
		}
	}

	private void OnClickBtnClose(GameObject obj)
	{
		Singleton<UIManager>.Instance.HideView(View.SkinView);
	}


	public override string GetViewPath()
	{
		return "Prefab/View/SkinView";
	}

	public override Layer GetLayer()
	{
		return Layer.Third;
	}
}
