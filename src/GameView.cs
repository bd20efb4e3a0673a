/*
 * Shows the in-round HUD: score, best score, diamond count, level labels and progress bar, plus
 * timed bonus and score pop-ups. GameController calls UpdateStatus, AddScore, ShowBonus and the
 * update methods. Each mouse-button press seen in Update sends the touch event and then calls the
 * controller's OnClickScreen. OnInit has to run before the others because it caches the child
 * components by path.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameView : UIBase
{
    Text txtCurScore;
    Text txtLvRight;
    Image imgBar;
    Text txtBestScore;
    Text txtNum;
    Text txtLvLeft;

    GameObject scoreGroup;
    Text txtGetScore;
    Animation aniGetScore;

    GameObject objBonus;
    Text txtBonus;

    GameObject effectWonderful;         //超级好棒

    public override void OnInit()
    {
        base.OnInit();
        txtCurScore = Root.GetChildComponent<Text>("TopStatus/Score/CurScore");
        txtLvRight = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvRight");
        imgBar = Root.GetChildComponent<Image>("TopStatus/LevelBar/Slider/Bar");
        txtBestScore = Root.GetChildComponent<Text>("TopStatus/Score/BestScore");
        txtNum = Root.GetChildComponent<Text>("TopStatus/Diamond/Num");
        txtLvLeft = Root.GetChildComponent<Text>("TopStatus/LevelBar/Bg/LvLeft");

        txtGetScore = Root.GetChildComponent<Text>("ScoreGroup/GetScore");
        aniGetScore = txtGetScore.gameObject.GetComponent<Animation>();
        objBonus = Root.FindChild("ScoreGroup/Bonus");
        txtBonus = objBonus.GetChildComponent<Text>("BounsScore");
        scoreGroup = Root.FindChild("ScoreGroup");

        effectWonderful = ResourceManager.LoadPrefab("Prefab/Effects/Wonderful");
    }

    public void ShowImg()
    {

    }


    void OnClickScreen()
    {
        EventSingleton<EventManager>.Instance.dispatchEvent(EventName.FingerTouch);
        EventSingleton<GameController>.Instance.OnClickScreen();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Polls the first mouse button on each view update, so the touch event goes out before the
        // ball reacts.
        if (Input.GetMouseButtonDown(0))
        {
            OnClickScreen();
        }
    }

    public override void OnShow(object param = null)
    {
        InitStatus();
        UpdateDiamond();
    }

    //初始化界面
    void InitStatus()
    {
        txtGetScore.gameObject.SetActive(false);
        objBonus.SetActive(false);

        txtCurScore.text = "0";
        txtBestScore.text = string.Format("BEST:{0}", GameData.GetInstance().GetInt("gd_best_score"));
        imgBar.fillAmount = 0;
        int level = GameData.GetInstance().GetInt("gd_current_level") + 1;
        txtLvLeft.text = level.ToString();
        // The right label shows the next level.
        txtLvRight.text = (level + 1).ToString();
    }

    //更新进度条
    public void UpdateStatus()
    {
        imgBar.fillAmount = GlobalRunningData.curProgress;
    }

    //显示bonus动画
    public void ShowBonus(int level)
    {
        EventSingleton<EventManager>.Instance.dispatchEvent <string>(EventName.PlaySound, "fireworks");
        // The bonus is ten times the level. It is added to the score here and shown as +levelX10
        // through AddScore, and the label hides after one second.
        txtBonus.text = string.Format("+{0}", level * 10);
        objBonus.SetActive(true);

        Singleton<TimeManager>.Instance.AddOnceTimer(1f, false, (arg) => { objBonus.SetActive(false); });
        GlobalRunningData.curScore += level * 10;
        AddScore(level, 10);
    }

    public void AddScore(int level, int multiple)
    {
        // A multiplier above 1 shows "+aXb", so level 3 with a run of 2 shows +3X2. Above 2, the
        // effect is also spawned for one second.
        if (multiple > 1)
        {
            txtGetScore.text = string.Format("+{0}X{1}", level, multiple);
        }
        else
        {
            txtGetScore.text = string.Format("+{0}", level);
        }

        if (multiple > 2)
        {
            GameObject wonder = Object.Instantiate(effectWonderful);
            wonder.transform.SetParent(scoreGroup.transform);
            wonder.transform.localScale = Vector3.one;
            wonder.transform.localPosition = new Vector3(358, 0, 0);
            Singleton<TimeManager>.Instance.AddOnceTimer(1f, false, (obj) => {
                Object.Destroy(wonder);
            });
        }

        txtGetScore.gameObject.SetActive(true);

        // Stopping first makes a repeated score replay the animation from the start.
        if (aniGetScore.isPlaying) aniGetScore.Stop();
        UpdateScore();
        aniGetScore.Play();
    }

    public void UpdateScore()
    {
        txtCurScore.text = GlobalRunningData.curScore.ToString();       //拿上一局分数
    }

    public void UpdateDiamond()
    {
        txtNum.text = GameData.GetInstance().GetInt("gd_diamond_count").ToString();
    }

    public override string GetViewPath()
    {
        return "Prefab/View/GameView";
    }

    public override Layer GetLayer()
    {
        return Layer.Second;
    }
}
