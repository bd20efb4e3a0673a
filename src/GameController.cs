/*
 * Runs one round of a falling-ball tower game. OnNewGame builds the level's layer models, and
 * InitObs places the first six. Update runs on the GameUpdate event: it recycles layers the camera
 * has left behind, loads the next layer and counts each layer the ball drops past. Passes grow a
 * streak in GameModel.curPass, which touches end. A collision either crushes the layer, spends a
 * saved defend charge or kills the ball. Eating a diamond at a long enough streak starts a super
 * state that disables colliders and destroys the next layers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 控制游戏逻辑
/// </summary>
public class GameController : SingletonController<GameController>
{
    /// <summary>
    /// Layers kept alive at once; also caps the "down_N" pass sound index.
    /// </summary>
    private const int OBS_COUNT_ONE_SCREEN = 6;    //一屏6个障碍

    /// <summary>
    /// A pass streak of at least this many lets a collision crush the layer instead of killing the
    /// ball, and it lights the ball's thunder effect.
    /// </summary>
    public const int CRUSH_ONE = 3;                 //超级破坏需要的第一级条件
    /// <summary>
    /// A pass streak of this many or more when a gem is eaten starts the super crush.
    /// </summary>
    public const int CRUSH_TWO = 6;                 //超级破坏需要的第二级条件

    /// <summary>
    /// Vertical gap between the bottom of one layer and the top of the next. It is copied into
    /// obsGap and used for spacing, diamond placement and the recycle distance.
    /// </summary>
    private const float CONTINUE_HIGH = 3.5f;            //衔接高度
    private const float HALP_GAP = 2.5f;         //相同组之间的间隔
    /// <summary>
    /// Number of layers a super run destroys. OnEndSlow loads it into curSuperCount, and it also
    /// sizes the window of layers created in super form.
    /// </summary>
    private const int SUPER_CRUSH_COUNT = 5;            //超级破坏多少次恢复
    /// <summary>
    /// Range of the random delay added for each series layer. Delays accumulate in seriesT, so each
    /// later layer of the series gets a larger value than the one before it.
    /// </summary>
    private const float MIN_DOWN_TIME = 0.25f;
    private const float MAX_DOWN_TIME = 0.32f;
    /// <summary>
    /// Size of absPosYArr and obsArr, so a level can have at most this many layers. It is also the
    /// "no super run" value of superStartIndex.
    /// </summary>
    public const int MAX_OBS_COUNT = 50;

    private GameData gameData;

    private List<ModelData> modelList;          //障碍物模型数据
    private Queue<ObstacleData> obsQueue;         //队列数据
    /// <summary>
    /// Stays float.MinValue until the base is placed, so the pillar-stop distance check in Update
    /// cannot pass early.
    /// </summary>
    private float basePosY = float.MinValue;         //底座的高度
    private int[] partsArr = new int[] { 1, 2, 3, 4, 6 };   //支持构成的砖块类型

    /// <summary>
    /// Centre y of each created layer, indexed like modelList. Values are negative and fall with
    /// depth.
    /// </summary>
    private float[] absPosYArr;                 //所有障碍物的绝对位置
    private GameObject[] obsArr;                //所有障碍物

    /// <summary>
    /// Number of consecutive layers, starting at GameModel.seriesStartIndex, that get staggered
    /// series rotation.
    /// </summary>
    private int seriesNum;                  //一组几个

    private GameObject obsParent;           //障碍物的父节点
    private GameObject pillar;                  //大砖块
    private GameObject camera;              //摄像机
    private GameObject ball;                //球
    private GameObject background;          //背景

    private GameObject baseObj;                 //底座
    private GameObject diamondParent;           //钻石的父节点

    private Ball ballClass;                  //球上的组件
    private Material pillarMat;              //大砖块的材质
    private Material obsMat;                 //障碍物材料
    private Material bgUpMat;                //背景上部材质
    private Material bgDownMat;                 //背景下方材质
    private Material crushMat;              //破坏光材质

    private GameObject topObs;         //最顶部的障碍物

    private GameView view;                  //游戏界面

    /// <summary>
    /// Count of layers created so far, which is also the index of the next layer to create.
    /// </summary>
    private int curObsIndex = 0;            //当前创建的障碍物id
    private float obsGap;               //第一个衔接部件的高度
    /// <summary>
    /// Depth of the centre of the most recently placed layer, kept positive; SetPosition adds to it
    /// and negates it.
    /// </summary>
    private float curY = 0; 
    /// <summary>
    /// Index of the oldest layer still in obsQueue; it advances each time Update recycles a layer.
    /// </summary>
    private int topIndex = 0;               //当前级别个数
    private bool hasOneMore = false;        //是否一气通过

    private float seriesT = 0;              //一组传上去的时间总和
    private int curSuperCount = 0;          //当前超级穿破几次
    private bool hasDead = false;           //这一局是否死亡
    private int curLv = 1;                  //当前关卡，显示用，顺序播放数据
    private int continueDiamond = 0;        //连续钻石数量
    private bool inSuper = false;           //是否处于超级状态
    private bool hasDefend = false;         //当前是否免死一次
    /// <summary>
    /// First layer index of the current super run. MAX_OBS_COUNT means no run, so no layer is
    /// created in super form.
    /// </summary>
    private int superStartIndex;        //超级状态开始的障碍物索引
    private bool jumpSound;          //在解锁状态播放反弹音效

    /// <summary>
    /// Deaths since the last level clear. The count is passed to LevelManager when the next level
    /// is built, cleared on finish and decremented on continue.
    /// </summary>
    private int deadCount;                  //死了几次（必须对同一关卡连续死亡次数）
    /// <summary>
    /// Index of the next layer the ball has to pass; it drives the pass checks and the continue
    /// position.
    /// </summary>
    private int curPassIndex = 0;               //当前通过的索引

    public GameState state { get; set; }

    /// <summary>
    /// Subscribes to the global events that drive a round, finds the scene objects by name, loads
    /// the theme materials and hands the parent and pillar to ObstacleManager before the first
    /// Init.
    /// </summary>
    public override void Initialize()
    {
        globalDispatcher.addEventListener(EventName.NewGame, OnNewGame);
        globalDispatcher.addEventListener<float>(EventName.GameUpdate, Update);

        globalDispatcher.addEventListener(EventName.StartGame, OnStartGame);

        globalDispatcher.addEventListener(EventName.FingerTouch, FingerTouch);
        globalDispatcher.addEventListener(EventName.FinishGame, OnFinishGame);

        globalDispatcher.addEventListener<int>(EventName.BallCollider, OnBallCollider);

        //继续游戏
        globalDispatcher.addEventListener(EventName.ContinueGame, OnContinueGame);

        //钻石
        globalDispatcher.addEventListener<GameObject>(EventName.EatDiamond, OnEatDiamond);
        globalDispatcher.addEventListener(EventName.EndSlow, OnEndSlow);

        // 钻石修改
        globalDispatcher.addEventListener<int>(EventName.DiamondChange, OnDiamondChange);

        gameData = GameData.GetInstance();
        modelList = new List<ModelData>();
        obsQueue = new Queue<ObstacleData>();
        absPosYArr = new float[MAX_OBS_COUNT];
        obsArr = new GameObject[MAX_OBS_COUNT];
        obsParent = GameObject.Find("ObstacleParent");
        pillar = GameObject.Find("Pillar");
        camera = GameObject.Find("Main Camera");
        ball = GameObject.Find("Ball");
        baseObj = pillar.FindChild("Base");
        diamondParent = GameObject.Find("DiamondParent");
        background = GameObject.Find("BackGround");
        ballClass = ball.GetComponent<Ball>();

        pillarMat = ResourceManager.LoadResource<Material>("Materials/pillar");
        bgUpMat = ResourceManager.LoadResource<Material>("Materials/bgUp");
        bgDownMat = ResourceManager.LoadResource<Material>("Materials/bgDown");
        obsMat = ResourceManager.LoadResource<Material>("Materials/obstacle");
        crushMat = ResourceManager.LoadResource<Material>("Materials/crush");

        SingletonManager<ObstacleManager>.Instance.ParentTrans = obsParent.transform;
        SingletonManager<ObstacleManager>.Instance.Pillar = pillar.transform;

        obsGap = CONTINUE_HIGH;
        Init(); 
    }

    public override void UnInitialize ()
	{
        globalDispatcher.removeEventListener(EventName.NewGame, OnNewGame);
    }

    /// <summary>
    /// Resets per-round state. It leaves deadCount and the live layers alone; InitObs clears the
    /// layers.
    /// </summary>
    private void Init()
    {
        state = GameState.TOBEGIN;
        basePosY = float.MinValue;
        curY = 0;
        curObsIndex = 0;

        Singleton<GameModel>.Instance.Init();
        GlobalRunningData.ClearSingleGame();

        curPassIndex = 0;               //当前通过的索引

        topIndex = 0;               //当前级别个数
        hasOneMore = false;        //是否一气通过

        seriesT = 0;              //一组传上去的时间总和
        curSuperCount = 0;          //当前超级穿破几次
        hasDead = false;           //这一局是否死亡
        // The display level is one above the saved level counter, and it multiplies diamond
        // scores.
        curLv = gameData.GetInt("gd_current_level") + 1;                  //当前关卡，显示用，顺序播放数据
        continueDiamond = 0;        //连续钻石数量
        inSuper = false;           //是否处于超级状态
        hasDefend = false;         //当前是否免死一次
        superStartIndex = MAX_OBS_COUNT;        //超级状态开始的障碍物索引

        baseObj.SetActive(false);
        bgUpMat.SetColor("_TintColor", Color.red);
        bgDownMat.SetColor("_TintColor", Color.yellow);
    }

    /// <summary>
    /// 开始新游戏
    /// </summary>
    private void OnNewGame()
    {
        Debug.Log(">>>上局通过障碍数：" + (Singleton<GameModel>.Instance.totalPass));
        // Adds the last round's passes to the saved total before Init runs, because Init zeros
        // GameModel.totalPass through GameModel.Init.
        int crossCount = gameData.GetInt("ac_cross_obs_count");
        crossCount += Singleton<GameModel>.Instance.totalPass;
        gameData.SetInt("ac_cross_obs_count", crossCount);
        SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.CrossObstacle, crossCount);

        Init();
        LevelData curLvObj = Singleton<LevelManager>.Instance.GetCurLevelData(deadCount);
        modelList = SingletonManager<ObstacleManager>.Instance.GenerateObsOnLevel(curLvObj);
        // One more than the layer count, so progress treats the base as a final layer. For
        // example, 20 layers give 21, and 20 passes show about 0.95.
        Singleton<GameModel>.Instance.totalLayer = modelList.Count + 1;
        seriesNum = curLvObj.seriesNum;
        // Unity's integer Random.Range excludes its maximum, so the series always ends before the
        // last layer. For example, 20 layers and a series of 4 give a start from 0 to 15, covering
        // layers up to 18.
        Singleton<GameModel>.Instance.seriesStartIndex = Random.Range(0, modelList.Count - seriesNum);
        // Starts the depth at the first layer's centre so that its top sits at y 0; SetPosition
        // adds nothing for the first layer.
        curY = modelList[0].thick / 2.0F;

        for (int i = 0; i < modelList.Count; i++)
        {
            modelList[i].Print();
        }

        InitObs();
    }

    //点击开始游戏按钮
    private void OnStartGame()
    {
        Debug.Log(">>>OnStartGame");
        view = Singleton<UIManager>.Instance.ShowView<GameView>(View.GameView);
        view.UpdateStatus();

        Debug.Log(">>>开始游戏");
        // Calls FingerTouch directly so the state moves from TOBEGIN to RUN with no jump sound,
        // then lets the ball react to the same tap.
        FingerTouch();

        OnClickScreen();
    }

    private void InitObs()
    {
        // Puts the camera, pillar, ball and background back at their start heights before the new
        // layers are placed.
        camera.transform.SetLocalPosY(GameConstants.CAMERA_POSY);
        pillar.transform.SetLocalPosY(GameConstants.PILLAR_POSY);
        ball.transform.SetLocalPosY(GameConstants.BALL_POSY);
        background.transform.SetLocalPosY(GameConstants.BACKGROUND_POSY);

        InitLevelTheme();

        // Returns every layer still queued from the previous round to ObstacleManager.
        while (obsQueue.Count > 0)
        {
            ObstacleData temp = obsQueue.Dequeue();
            SingletonManager<ObstacleManager>.Instance.RecycleObs(temp);
        }

        // Walks the children from the end so that the indices of unvisited children stay valid if
        // recycling detaches one. Only active diamonds are recycled.
        for (int i = diamondParent.transform.childCount - 1; i >= 0; i--)
        {
            if (diamondParent.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                SingletonManager<DiamondManager>.Instance.RecycleObs(diamondParent.transform.GetChild(i).gameObject);
            }
        }
        
        Debug.Log(">>>");
        // Fills one screen. This needs at least OBS_COUNT_ONE_SCREEN models, because modelList[i]
        // is read here.
        for (int i = 0; i < OBS_COUNT_ONE_SCREEN; i++)      //生成n个障碍物
        {
            LoadNewObs();
            modelList[i].Print();
        }
    }

    //设置当前关卡的材质
    private void InitLevelTheme()
    {
        ThemeData data = Singleton<LevelManager>.Instance.GetRandomTheme();
        pillarMat.color = data.cPillar;
        bgUpMat.SetColor("_TintColor", data.cBgUp);
        bgDownMat.SetColor("_TintColor", data.cBgDown);
        obsMat.color = data.cObs;
        crushMat.color = data.cCrush;
    }

    private void LoadNewObs()
    {
        // Past the last model, shows the base and records a height one spacing below the last
        // layer, which Update uses to stop the pillar. Each further call moves curY down by one
        // more spacing.
        if (curObsIndex >= modelList.Count)
        {
            baseObj.SetActive(true);
            basePosY = SetPosition() + 0.5f;
            return;
        }

        ModelData data = modelList[curObsIndex];
        // The third argument asks for the super form when the layer falls among the
        // SUPER_CRUSH_COUNT layers starting at superStartIndex, so layers created after a super
        // run starts join it.
        GameObject obstacle = SingletonManager<ObstacleManager>.Instance.CreateObs(data, curObsIndex, curObsIndex >= superStartIndex && (curObsIndex < superStartIndex + SUPER_CRUSH_COUNT));
        obsArr[curObsIndex] = obstacle;

        ObstacleData dataObs = new ObstacleData(obstacle, data);       //传递给队列数据
        obsQueue.Enqueue(dataObs);

        // The increment has to come before SetPosition, which reads curObsIndex as one past the
        // layer being placed.
        curObsIndex++;
        
        absPosYArr[curObsIndex - 1] = SetPosition(obstacle);
        obstacle.GetComponent<ObstacleBase>().Init();

        // Peek returns the oldest queued layer, not the one just created.
        topObs = obsQueue.Peek().obs;       //最顶部的障碍物

        // Layers inside the series window get a rotation timed by the accumulated delay.
        if (curObsIndex - 1 >= Singleton<GameModel>.Instance.seriesStartIndex && curObsIndex - 1 < Singleton<GameModel>.Instance.seriesStartIndex + seriesNum)
        {
            SetSeriesRotation(curObsIndex - 1);
        }

        // From the second layer on, a diamond is placed in the gap above the new layer.
        if (curObsIndex > 1)
        {
            GameObject diamondObj = SingletonManager<DiamondManager>.Instance.CreateObjs();
            diamondObj.GetComponent<Diamond>().Init(diamondParent.transform, GetMidY(curObsIndex - 1));
        }
    }

    /// <summary>
    /// With curObsIndex equal to i, moves curY from layer i-2's centre to layer i-1's centre by
    /// adding half of each thickness plus obsGap. With thickness 1 and gap 3.5, layer 0 sits at
    /// -0.5 and layer 1 at -5. Returns the new y and, when given an object, moves it there.
    /// </summary>
    private float SetPosition(GameObject obj = null)
    {
        int i = curObsIndex;
        float obsDisPosY = 0;
        if (i > 1)
        {
            obsDisPosY = modelList[i - 2].thick / 2.0f + obsGap + modelList[i - 1].thick / 2.0f;
            curY += obsDisPosY;
        }
        if(obj != null)
        {
            obj.transform.SetLocalPosY(-curY);
        }
        
        return (-curY);
    }

    private void SetSeriesRotation(int listIndex)
    {
        // Each series layer's delay is the running sum of random gaps; gaps of 0.3 and then 0.27
        // give delays of 0.3 and 0.57.
        float gap = Random.Range(MIN_DOWN_TIME, MAX_DOWN_TIME);
        seriesT += gap;
        Debug.Log(">>>>设置连续：" + listIndex + "__" + seriesT);
        obsArr[listIndex].GetComponent<ObstacleBase>().SetSeriesRotation((int)modelList[listIndex].parts, seriesT, modelList[listIndex].angle);
    }

    /// <summary>
    /// Returns the y halfway through the gap above a layer: centre plus half thickness gives the
    /// top, and 1.75 is half of CONTINUE_HIGH. A centre of -5 and thickness 1 give -2.75. Index 0
    /// uses the ball's start height, and indices past the end are clamped to the last layer.
    /// </summary>
    private float GetMidY(int index)
    {
        if (index < 1)
            return GameConstants.BALL_POSY;

        if (index >= modelList.Count) index = modelList.Count - 1;
        Debug.LogFormat("absPosYArr:{0},modelList:{1},index:{2}", absPosYArr.Length, modelList.Count, index);
        return absPosYArr[index] + modelList[index].thick / 2.0f + 1.75f;
    }

    private void Update(float deltaTime)
    {
        // Only a running round advances time, layers and passes; GameDone and continue switch to
        // other states.
        if (state != GameState.RUN) return;

        GlobalRunningData.totalPlayTime += deltaTime;
        GlobalRunningData.curPlayTime += deltaTime;

        //生成、回收障碍物、砖块
        if (obsQueue.Count >= OBS_COUNT_ONE_SCREEN)
        {
            // Recycles the oldest layer once the camera is more than 2 * obsGap (7 units at the
            // default spacing) below its centre. Each recycled layer is replaced, which keeps six
            // layers live until the models run out. After that the queue shrinks and recycling
            // stops.
            float absCam = absPosYArr[topIndex];

            if (absCam - camera.transform.localPosition.y > 2.0f * obsGap)
            {
                ObstacleData temp = obsQueue.Dequeue();
                SingletonManager<ObstacleManager>.Instance.RecycleObs(temp);

                LoadNewObs();

                topIndex++;
            }
        }

        //移动大砖块
        if (ballClass.NeedPillarMove)
        {
            // Stops the pillar once it is within 10 units of the base height. Before the base
            // exists, basePosY is float.MinValue and this check never holds.
            if (pillar.transform.localPosition.y - basePosY <= 10f)
            {
                ballClass.NeedPillarMove = false;
            }
        }

        // In super state a layer counts as passed when the ball reaches its top, so it is
        // destroyed as the ball arrives; otherwise the ball must clear the layer's bottom.
        // curSuperCount counts down from the value OnEndSlow set. The first pass of a run plays
        // crush_2, and the pass that reaches zero ends the state, so a count of 5 destroys five
        // layers.
        if (inSuper)
        {
            //超级穿破
            if (curPassIndex < modelList.Count && ballClass.HasPass(absPosYArr[curPassIndex] + modelList[curPassIndex].thick / 2.0f))
            {
                Debug.Log(">>>超级通过：" + curPassIndex);
                if (curSuperCount == SUPER_CRUSH_COUNT)
                {
                    Debug.Log(">>>播放超级2");
                    globalDispatcher.dispatchEvent<string>(EventName.PlaySound, "crush_2");
                }
                curSuperCount--;
                DestroyByCollider(curPassIndex);
                AddPassAbs(true);

                if (curSuperCount == 0)
                {
                    inSuper = false;
                    ballClass.ResetNormal();
                }
            }
        }
        else
        {
            // A normal pass: the ball has cleared this layer's bottom edge, which extends the
            // streak.
            if (curPassIndex < modelList.Count && ballClass.HasPass(absPosYArr[curPassIndex] - modelList[curPassIndex].thick / 2.0f))
            {
                hasOneMore = false;

                AddPassAbs(false);
            }
        }
        
    }

    private void AddPassAbs(bool isCrush)
    {
        // A crush breaks the streak, and the ball effect is cleared only once no super crushes
        // remain.
        if (isCrush)
        {
            Singleton<GameModel>.Instance.curPass = 0;
            if (curSuperCount < 1)
                SetBallEffect(0);
        }
        else
        {
            Singleton<GameModel>.Instance.curPass++;
            // The pass sound follows the streak, clamped to 1..6; a streak of 8 plays down_6.
            EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlayDisposeSound, "down_" + Mathf.Clamp(Singleton<GameModel>.Instance.curPass, 1, OBS_COUNT_ONE_SCREEN));
        }

        Debug.LogFormat(">>>■■■■■isCrush:{0}, curPass:{1}, curPassIndex:{2}", isCrush, Singleton<GameModel>.Instance.curPass, curPassIndex);

        // Every pass or crush moves on to the next layer. Float math keeps progress fractional, so
        // 10 of 21 layers gives about 0.48.
        curPassIndex++;
        Singleton<GameModel>.Instance.totalPass++;
        GlobalRunningData.curProgress = Singleton<GameModel>.Instance.totalPass * 1.0f / Singleton<GameModel>.Instance.totalLayer;
        view.UpdateStatus();
    }

    private void SetCurObsCollider()
    {
        // Disables the colliders, children included, of every layer already created from the super
        // start onward. Layers created later get their super form from CreateObs instead.
        for (int i = superStartIndex; i < curObsIndex; i++)
        {
            obsArr[i].GetComponent<Collider>().enabled = false;
            Collider[] addColliders = obsArr[i].GetComponentsInChildren<Collider>();
            for (int j = 0; j < addColliders.Length; j++)
            {
                addColliders[j].enabled = false;
            }
        }
    }

    private void AddScore()
    {
        // Each diamond in an unbroken run scores run length times level; the third diamond on
        // level 2 adds 6.
        GlobalRunningData.curScore += continueDiamond * curLv;
        view.AddScore(curLv, continueDiamond);
    }
    
    private int GetScore()
    {
        return Singleton<GameModel>.Instance.totalPass * 10;
    }

    //手指按下(开始运动、普通跳动)
    private void FingerTouch()
    {
        // Set to true here; starting the round and paying a bonus both replace the jump sound.
        jumpSound = true;
        if (state == GameState.TOBEGIN)      //开始运动
        {
            ballClass.Init();
            //碗的拖尾开始运动
            ball.FindChild("Trail").SetActive(true);
            state = GameState.RUN;
            jumpSound = false;
        }
        //播放技能动画
        if (inSuper) return;

        // Touches during super state keep the streaks. Otherwise, a streak above 2 passes or 2
        // diamonds pays the level bonus, and then both streaks and the ball effect reset.
        if (Singleton<GameModel>.Instance.curPass > 2 || continueDiamond > 2)    //播放文字动画
        {
            view.ShowBonus(curLv);
            ballClass.ShowFireWorks();
            jumpSound = false;
        }
        
        Singleton<GameModel>.Instance.curPass = 0;
        hasOneMore = false;
        continueDiamond = 0;
        SetBallEffect(0);

        if (jumpSound)
            globalDispatcher.dispatchEvent<string>(EventName.PlaySound, "jump");
    }

    //设置球的效果
    private void SetBallEffect(int index)
    {
        ballClass.SetBuff(index);
        bool isLight = false;
        // Thunder lights at CRUSH_ONE and above, or while a saved defend charge is still unspent
        // this round. This matches the cases where OnBallCollider crushes instead of killing.
        if (index >= CRUSH_ONE)
        {
            isLight = true;
        }
        else if (GameData.GetInstance().GetInt("aw_video_defend") > 0 && !hasDefend)
        {
            isLight = true;
        }
        ballClass.SetThunder(isLight);
    }

    //点击屏幕
    public void OnClickScreen()
    {
        ballClass.OnFingerTouch();

    }

    //球 死亡
    void OnBallDead()
    {
        Debug.Log(">>>Dead");
        // hasDead blocks the no-death win streak for the rest of this round, and deadCount feeds
        // the next level build.
        hasDead = true;
        GlobalRunningData.continueWinCount = 0;
        continueDiamond = 0;
        deadCount++;

        globalDispatcher.dispatchEvent(EventName.BallDead);
        GameDone();
    }

    //当前关卡通过
    void OnFinishGame()
    {
        //成就任务
        int level = gameData.GetInt("gd_current_level");
        // ReachLv is reported with the new level number before that number is saved.
        SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.ReachLv, level + 1);
        
        //关卡进度
        gameData.SetInt("gd_current_level", level + 1);
        Debug.Log(">>>通关");

        //统计关卡分数
        int totalScore = gameData.GetInt("gd_total_score");
        totalScore += GlobalRunningData.curScore;
        SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.GetScorePerLv, GlobalRunningData.curScore);
        SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.GetScoreWhole, totalScore);
        gameData.SetInt("gd_total_score", totalScore);

        deadCount = 0;

        // A round counts toward the win streak only if it had no death, even a death that was
        // continued.
        if (!hasDead)
        {
            GlobalRunningData.continueWinCount++;
            SingletonManager<AchievementManager>.Instance.AchieveSomeThing(AchieveType.PassLvWithoutDie, GlobalRunningData.continueWinCount);
        }

        GameDone();
    }

    //钻石界面
    void OnContinueGame()
    {
        // Goes back to TOBEGIN so the next touch restarts the ball. deadCount is decremented to
        // undo OnBallDead's increment, and the ball is placed halfway up the gap above the layer
        // it hit.
        state = GameState.TOBEGIN;
        Singleton<GameModel>.Instance.curPass = 0;
        deadCount--;
        float posY = GetMidY(curPassIndex);
        ballClass.SetPositionY(posY);
        view = Singleton<UIManager>.Instance.ShowView<GameView>(View.GameView);
        view.UpdateStatus();
        view.UpdateScore();
    }

    //吃钻石
    private void OnEatDiamond(GameObject obj)
    {
        SingletonManager<DiamondManager>.Instance.RecycleObs(obj);
        Singleton<GameModel>.Instance.diamondNum++;
        continueDiamond++;
        if (!inSuper)
        {
            // Outside super state, the ball effect follows the pass streak.
            SetBallEffect(Singleton<GameModel>.Instance.curPass);          //设置球效果
        }
        
        //设置破坏条件
        if (Singleton<GameModel>.Instance.curPass >= CRUSH_TWO)
        {
            // A streak of CRUSH_TWO or more starts super from the next unpassed layer and disables
            // the colliders on layers already created from there.
            inSuper = true;
            globalDispatcher.dispatchEvent(EventName.TransSuperBall);
            superStartIndex = curPassIndex;
            SetCurObsCollider();
        }
        GlobalRunningData.curDiamond++;
        view.UpdateDiamond();
        AddScore();
    }

    //结束冰封
    void OnEndSlow()
    {
        // Arms the super countdown, which Update decrements once per destroyed layer.
        curSuperCount = SUPER_CRUSH_COUNT;
    }

    void OnDiamondChange(int num)
    {
        Singleton<GameModel>.Instance.diamondNum = num;
    }

    void OnBallCollider(int index)
    {
        // Test invincibility crushes the layer without counting a pass or touching the streak.
        if (GlobalRunningData.isWudi)       //测试无敌
        {
            globalDispatcher.dispatchEvent<string>(EventName.PlaySound, "crush_1");
            DestroyByCollider(index);
            return;
        }

        // In super state collisions are ignored, because Update destroys and counts the layers.
        if(inSuper)
        {
            //do nothing
        }
        else if (Singleton<GameModel>.Instance.curPass >= CRUSH_ONE)
        {
            // A streak of CRUSH_ONE or more crushes the layer and counts it as a pass, which also
            // resets the streak.
            globalDispatcher.dispatchEvent<string>(EventName.PlaySound, "crush_1");
            DestroyByCollider(index);
            AddPassAbs(true);
        }
        else if (!hasDefend && gameData.GetInt("aw_video_defend") > 0)
        {
            // Spends one saved defend charge, at most once per round, since only Init clears
            // hasDefend.
            hasDefend = true;
            globalDispatcher.dispatchEvent<string>(EventName.PlaySound, "crush_1");
            gameData.SetInt("aw_video_defend", gameData.GetInt("aw_video_defend") - 1);
            DestroyByCollider(index);
            AddPassAbs(true);
        }
        else
        {
            OnBallDead();
        }
    }
    
    void GameDone()
    {
        ballClass.ResetAllEffect();
        GlobalRunningData.curPlayTime = 0;
        // Leaving RUN stops Update from advancing the round.
        state = GameState.OVER;       //游戏结束
        ball.FindChild("Trail").SetActive(false);
        Singleton<UIManager>.Instance.HideView(View.GameView);
    }

    //砖块被撞击碎掉
    private void DestroyByCollider(int index)
    {
        Debug.Log(">>>Destroy:" + index);
        // Indices past the last layer are ignored. The last argument asks for the super-crush form
        // while a countdown remains.
        if (index >= modelList.Count) return;
        AppUtil.MakeVibrate();
        SingletonManager<ObstacleManager>.Instance.DestroyByCollider(obsArr[index], modelList[index], curSuperCount > 0);
    }
}

/// <summary>
/// Pairs a live layer object with its model so that the queue can hand both back to ObstacleManager
/// when recycling.
/// </summary>
public class ObstacleData
{
    public GameObject obs;
    public ModelData data;
    public ObstacleData(GameObject obj, ModelData md)
    {
        obs = obj;
        data = md;
    }
}
