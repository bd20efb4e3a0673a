/*
 * One cell of the skin list. Awake caches the child objects. Init, called by SkinView with one
 * SkinData, parents the cell, loads its texture and sets its state from SkinModel's owned list.
 * SetItemState switches badges for that state, and a click either selects the skin through the
 * view, buys it with diamonds, or shows its unlock requirement.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinItem : MonoBehaviour
{
	private GameObject objBtnChoose;

	private GameObject objWarn;
	private Image imgAva;
	private GameObject objVideo;
	private GameObject objSelect;
	private GameObject objDiamond;
	private GameObject objUsing;

	private GameObject objLock;

	private Text txtDiaTxt;
	private Text txtVideoTxt;

	private Sprite spriteSkin;
	
	// 数据
	private SkinData skinData;
	private SkinView view;

	// 当前状态（使用中，已选中可选，钻石解锁，成就解锁，置灰）
	private SkinState curState;
	

	public void Awake()
	{
		objBtnChoose = this.gameObject.FindChild("BtnChoose");
		UITrigger.Get(objBtnChoose,true).onClick = OnClickBtnChoose;

		objWarn = this.gameObject.FindChild("State/Warn");
		imgAva = this.gameObject.GetChildComponent<Image>("Img/Ava");
		objVideo = this.gameObject.FindChild("State/Video");
		objSelect = this.gameObject.FindChild("State/Select");
		objDiamond = this.gameObject.FindChild("State/Diamond");
		
		objUsing = this.gameObject.FindChild("State/Using");
		objLock = this.gameObject.FindChild("Img/Lock");
		txtDiaTxt = this.gameObject.GetChildComponent<Text>("State/Diamond/DiaTxt");
		txtVideoTxt = this.gameObject.GetChildComponent<Text>("State/Video/VideoTxt");

	}

	public void Init(SkinView skinView, Transform parent, SkinData data)
	{
		view = skinView;
		// SetParent keeps the world position by default, so the scale is reset to one right after.
		this.transform.SetParent(parent);
		this.gameObject.InitScale();
		skinData = data;
		
		// 加载皮肤贴图
		spriteSkin = ResourceManager.LoadSprite(string.Format("Sprites/BallSkin/{0}",skinData.skinId), true);
		imgAva.sprite = spriteSkin;

		// 解析数据
		UpdateState();

	}

	/// <summary>
	/// Only ever gives Selectable or Locked. SkinView.SetUseSkin sets Using afterwards for the skin
	/// in use.
	/// </summary>
	public void UpdateState()
	{
		//  显示状态
		var haveList = Singleton<SkinModel>.Instance.ownedList;
		// A skin counts as owned when its id is in AchievementManager's list, reached here through
		// SkinModel.ownedList.
		if (haveList!=null && haveList.Contains(skinData.id))
		{
			SetItemState(SkinState.Selectable);
			return;
		}
		
		if (skinData.achieveType == AchieveType.CostDiamond)
		{
			Debug.Log(">>>"+skinData.arg);
			// The price text is set only for locked diamond skins, the only case where its badge
			// is shown.
			txtDiaTxt.text = skinData.arg.ToString();
		}
		//     如果未达成当前成就
		SetItemState(SkinState.Locked);
		

	}

	// 已达成的显示是否为当前使用的，并添加已使用标签
	// 已解锁但未使用的添加可使用标签
	// 未解锁的根据其类型添加不同标签

	public void SetItemState(SkinState state)
	{
		curState = state;
		objUsing.SetActive(state == SkinState.Using);
		objSelect.SetActive(state == SkinState.Selectable);
		// Locked cells show the diamond badge for diamond skins and the warning badge for every
		// other type, and the lock image replaces the avatar.
		objDiamond.SetActive(state == SkinState.Locked && skinData.achieveType == AchieveType.CostDiamond);
		objWarn.SetActive(state == SkinState.Locked && skinData.achieveType != AchieveType.CostDiamond);
		
		objLock.SetActive(state == SkinState.Locked);
		imgAva.gameObject.SetActive(state != SkinState.Locked);
	}

	private void OnClickBtnChoose(GameObject obj)
	{
		// Any click first closes an open explanation.
		view.HideExplain();
		
		if (curState == SkinState.Using)
		{
			return;
		}
		
		if (curState == SkinState.Selectable)
		{
			view.SetUseSkin(skinData.id);
			return;
		}
		
		// 如果是钻石解锁，判断钻石数量
		if (skinData.achieveType == AchieveType.CostDiamond)
		{
			int curDiamond = GameData.GetInstance().GetInt("gd_diamond_count");
			// Buying needs the full price. With 120 diamonds and a price of 100, the saved count
			// becomes 20, that value is broadcast, and the skin is marked owned. With too few
			// diamonds, nothing happens.
			if (curDiamond >= skinData.arg)
			{
				GameData.GetInstance().SetInt("gd_diamond_count",curDiamond-skinData.arg);
				EventSingleton<EventManager>.Instance.dispatchEvent<int>(EventName.DiamondChange,curDiamond-skinData.arg);
				// This appends the id to the list that ownedList refers to, so a later UpdateState
				// also sees the skin as owned.
				SingletonManager<AchievementManager>.Instance.AchieveDiamond(skinData.id);
				SetItemState(SkinState.Selectable);
			}
		}
		
		else if (skinData.showBar)
		{
			int curValue = 0;
			GameData data = GameData.GetInstance();
			// Picks the saved or running counter for this type. GetScorePerLv and any other
			// unlisted type fall back to 0.
			switch (skinData.achieveType)
			{
				case AchieveType.CrossObstacle:
					curValue = data.GetInt("ac_cross_obs_count");
					break;
				case AchieveType.GetScoreWhole:
					curValue = data.GetInt("gd_total_score");
					break;
				case AchieveType.PlayInRow:
					curValue = data.GetInt("gd_continuous_login");
					break;
				case AchieveType.ReachLv:
					curValue = data.GetInt("gd_current_level");
					break;
				case AchieveType.PassLvWithoutDie:
					curValue = GlobalRunningData.continueWinCount;
					break;
				default:
					curValue = 0;
					break;
			}
			
			// Caps the shown value at the goal, so 37 of 30 shows 30/30.
			if (curValue > skinData.arg)
			{
				curValue = skinData.arg;
			}
			view.ShowExplainWithBar(skinData.str,curValue,skinData.arg);
			
		}
		
		// 否则直接提示成就达成要求。
		else
		{
			view.ShowExplain(skinData.str);
		}

		
	}
}
