/*
 * Shows a rating dialog whose stars are the children of StarGroup, in order. Clicking star n
 * lights stars 1 to n and darkens the rest. After a 0.5 s pause, during which further clicks are
 * ignored, the view closes. Low and top ratings also set the flag that MarkController reads to
 * stop prompting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarkView :UIBase
{
    GameObject objBtnClose;
    GameObject objStarGroup;
    List<Image> starImgList;

    Sprite darkStar;
    Sprite lightStar;

    const string LIGHT_SPRITE_PATH = "MarkView/btn_star";
    const string DARK_SPRITE_PATH = "MarkView/btn_star1";
    bool inAni = false;

    public override void OnInit()
    {
        base.OnInit();
        objBtnClose = Root.FindChild("StarDialog/BtnClose");
        UITrigger.Get(objBtnClose).onClick = OnClickBtnClose;

        objStarGroup = Root.FindChild("StarDialog/StarGroup");
        starImgList = new List<Image>();
        for (int i = 0; i < objStarGroup.transform.childCount;i++ )
        {
            // Copied on each pass because the for loop's i is one variable shared by every lambda;
            // without the copy, every star would report the final value of i.
            int starIndex = i;
            var obj = objStarGroup.transform.GetChild(starIndex).gameObject;
            starImgList.Add(obj.GetComponent<Image>());
            UITrigger.Get(obj).onClick = (GameObject arg) => { OnClickStar(starIndex); };
        }

        darkStar = ResourceManager.LoadSprite("Sprites/" + DARK_SPRITE_PATH, true);
        lightStar = ResourceManager.LoadSprite("Sprites/" + LIGHT_SPRITE_PATH, true);
    }

    public override void OnShow(object param = null)
    {
        for(int i=0;i<starImgList.Count;i++)
        {
            starImgList[i].sprite = darkStar;
        }   
    }

    void OnClickBtnClose(GameObject obj)
    {
        Debug.Log(">>>关闭");
        Singleton<UIManager>.Instance.HideView(View.MarkView);
    }

    void OnClickStar(int index)
    {
        if(inAni)
        {
            return;
        }
        // Example: clicking the third star (index 2) lights indices 0 to 2, darkens 3 and up, and
        // reports 3.
        for (int i = 0; i < index+1; i++ )
        {
            starImgList[i].sprite = lightStar;
        }
        for (int i = index+1; i < starImgList.Count; i++)
        {
            starImgList[i].sprite = darkStar;
        }

        HandleStarNum(index+1);
    }

    void HandleStarNum(int num)
    {
        // One or two stars, or five, turn off future prompts; three or four leave the prompt free
        // to appear again.
        if(num < 3)
        {
            GameData.GetInstance().SetBool("gd_no_mark_forever", true);
        }
        else if(num == 5)
        {
            GameData.GetInstance().SetBool("gd_no_mark_forever", true);
            AppUtil.GotoPlayStore();
        }
        inAni = true;
        Singleton<TimeManager>.Instance.AddOnceTimer(0.5f, true, (arg)=> 
        {
            inAni = false;
            Singleton<UIManager>.Instance.HideView(View.MarkView);
        }, new object[0]);
    }

    public override string GetViewPath()
    {
        return "Prefab/View/MarkView";
    }

    public override Layer GetLayer()
    {
        return Layer.Fourth;
    }
}
