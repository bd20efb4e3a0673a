/*
 * Drives the ball and its attached effects. Awake finds the camera, pillar and background by name,
 * collects the child effect objects, registers event listeners and loads the ball assets. Start
 * builds one instance of each state class from those same four objects, enters idle and applies
 * the saved skin. From then on Update and FixedUpdate are forwarded to the current state, and
 * states switch to each other through SetState on this component. Events switch the ball to the
 * dead, slow and super states. Collisions either finish the game at the base or hand control to
 * the state and report the obstacle index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 就是那个小球
/// </summary>
public class Ball : MonoBehaviour
{
    /// <summary>
    /// Fixed vertical gap between the ball and the pillar: SetPositionY puts the pillar this far
    /// below the ball, and a collision puts the ball this far above the pillar (pillar at y 20
    /// gives ball at 24).
    /// </summary>
    private const float BALL_PILLAR_DIS = 4f;    //柱子小球位置不变
    /// <summary>
    /// On hitting the base the ball is placed this far below the pillar's y (pillar at 20 gives
    /// ball at 10.5).
    /// </summary>
    private const float BASE_HIGH = 9.5f;   //底部高度

    /// //////////////////////////////////////////////////////////
    /// View
    /// /////////////////////////////////////////////////////////
    private GameObject                  m_Ball;         //小球
    private GameObject                  m_Camera;       //相机
    private GameObject                  m_Pillar;       //柱子
    private GameObject                  m_BackGround;   //背景
    /// <summary>
    /// Filled in parallel with buffParticle in Awake, so index i in both lists refers to the same
    /// child of "Buff".
    /// </summary>
    private List<GameObject>            buffList;       //buff列表
    private List<ParticleSystem>        buffParticle;    
    private GameObject                  m_Electro;      //电
    private ParticleSystem              eleParticle;    //电的动画
    private GameObject                  fireworks;      //烟花
    private GameObject                  m_Sphere;       //图片部分
    private MeshRenderer                m_BallRender;   //小球材质
    private GameObject                  m_Trail;        //拖尾是否打开

    //关键状态管理
    private BallStateBase               _state;         //当前球状态
    /// <summary>
    /// Starts at 0, so the first SetBuff(0) returns early without touching the trail or buff
    /// objects; Awake has already hidden the buff children.
    /// </summary>
    private int                         lastBuffIndex;  //记录上一个buff给第几个buff更改过了>.<

    //
    private BallIdleState               _idleState;     //不动
    private BallDownState               _downState;     //下落
    private BallUpState                 _upState;       //上升
    private BallDeadState               _deadState;     //死亡
    private BallSlowState               _slowState;     //减速
    private BallSuperState              _superState;    //巅峰状态
    private BallCrushUpState            _crushUpState;  //下落后再上升

    public float                        LowestHeight { get; set; }  //最高的地方
    /// <summary>
    /// Reset to true by Init; the down, slow, super and up states move the pillar only while it is
    /// true, and OnCollisionEnter snaps the ball above the pillar only while it is true.
    /// </summary>
    public bool                         NeedPillarMove { get; set; }//控制某些情况下，柱子不动

/// <summary>
/// These accessors let states switch to sibling states through ballClass; dead, slow and super are
/// entered from handlers in this class.
/// </summary>
public BallIdleState IdleState { get { return _idleState; } }
public BallDownState DownState { get { return _downState; } }
public BallUpState UpState { get { return _upState; } }
public BallCrushUpState CrushUpState { get { return _crushUpState; } }

    //皮肤相关
    private Material ballMat;
    private Texture normalTex;
    private Texture hotTex;

    /// <summary>
    /// Skin ids are told apart by their first three characters: "tex" ids replace the texture of
    /// ballMat, any other id loads a whole material. The default id takes the texture path.
    /// </summary>
    private const string SKIN_TEXTURE   = "tex";
    private const string SKIN_MATERIAL  = "mat";
    private const string DEFAULT_SKIN_ID = "tex_default";
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // GameObject.Find returns null when no active object has this name, and every state later
        // stores these references.
        m_Camera        =   GameObject.Find("Main Camera");
        m_Pillar        =   GameObject.Find("Pillar");
        m_BackGround    =   GameObject.Find("BackGround");
        m_Sphere        =   this.gameObject.FindChild("Sphere");
        m_BallRender    =   m_Sphere.GetComponent<MeshRenderer>();
        m_Electro       =   this.gameObject.FindChild("Electro");
        eleParticle     =   m_Electro.GetComponent<ParticleSystem>();
        fireworks       =   this.gameObject.FindChild("Fireworks");
        m_Trail         =   this.gameObject.FindChild("Trail");

        //加载小球buff列表
        GameObject buffObj  =   this.gameObject.FindChild("Buff");
        buffList            =   new List<GameObject>();
        buffParticle        =   new List<ParticleSystem>();
        // Child order under "Buff" defines the buff levels used by SetBuff; each child is also
        // hidden here.
        for(int i = 0; i < buffObj.transform.childCount; i++)
        {
            buffList.Add(buffObj.transform.GetChild(i).gameObject);
            buffParticle.Add(buffList[i].GetComponent<ParticleSystem>());
            buffObj.transform.GetChild(i).gameObject.SetActive(false);
        }

        //加监听
        EventSingleton<EventManager>.Instance.addEventListener(EventName.BallDead        , OnBallDead);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.FinishGame      , OnBallDead);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.TransSuperBall  , OnTransSuperBall);
        EventSingleton<EventManager>.Instance.addEventListener(EventName.EndSlow, OnEndSlow);
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.ChangeSkin, OnChangeSkin);

        //加载球的资源
        ballMat     =   ResourceManager.LoadResource<Material>("Materials/ball");            //球的原始材质
        normalTex   =   ResourceManager.LoadResource<Texture>("Textures/Ball/ball");         //原始贴图
        hotTex      =   ResourceManager.LoadResource<Texture>("Textures/Ball/hot");          //熔岩贴图
    }

    private void OnDestroy()
    {
        // Mirrors the registrations in Awake, so no handler of this destroyed component stays
        // registered.
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.BallDead        , OnBallDead);
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.FinishGame      , OnBallDead);
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.TransSuperBall  , OnTransSuperBall);
        EventSingleton<EventManager>.Instance.removeEventListener(EventName.EndSlow, OnEndSlow);
        EventSingleton<EventManager>.Instance.removeEventListener<string>(EventName.ChangeSkin, OnChangeSkin);
    }

    /// <summary>
    /// 状态初始化
    /// </summary>
    private void Start()
    {
        //初始化各种状态
        _idleState      =   new BallIdleState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        // The states are constructed here, after Awake, because the base constructor reads the
        // Ball component and its Sphere child. No state exists before Start, and SetState and the
        // event handlers depend on these fields.
        _downState      =   new BallDownState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        _upState        =   new BallUpState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        _deadState      =   new BallDeadState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        _slowState      =   new BallSlowState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        _superState     =   new BallSuperState(this.gameObject, m_Camera, m_Pillar, m_BackGround);
        _crushUpState   =   new BallCrushUpState(this.gameObject, m_Camera, m_Pillar, m_BackGround);

        // Public so that a restart can return to idle and clear the height records again.
        Init();

        //重置buff
        ResetAllEffect();

        //初始化皮肤
        string skinId = GameData.GetInstance().GetString("gd_cur_use_skin_id", DEFAULT_SKIN_ID);
        OnChangeSkin(skinId);
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public void Init()
    {
        SetState(_idleState);
        NeedPillarMove      = true;
        LowestHeight        = 0;
        // Both up states only lower lowestHeight on entry when the ball is below it, so after Init
        // their climb cap is measured from 0 until the ball drops below 0.
        _upState.lowestHeight   = 0f;
        _crushUpState.lowestHeight  = 0;
    }

    /// <summary>
    /// 时间驱动
    /// </summary>
    private void Update()
    {
        // Most states only apply their random spin here; movement happens in FixedUpdate.
        _state.Update(Time.deltaTime);
    }

    /// <summary>
    /// 物理Tick
    /// </summary>
    private void FixedUpdate()
    {
        _state.FixedUpdate(Time.fixedDeltaTime);
    }

    // ***********************************************
    // 处理状态，状态处理基本都在状态内，等于是给外部调用用的
    // ***********************************************
    public void SetState(BallStateBase state)
    {
        // There is no same-state check, so re-entering the current state runs its ResetState
        // again; for example, UpState's speed is reset to full.
        _state = state;
        _state.ResetState();
    }

    public void OnFingerTouch()
    {
        // The reaction depends on the state: idle starts falling, down and crush-up switch to up,
        // up restarts its upward speed, and dead, slow and super ignore the touch.
        _state.FingerTouch();
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log(">>>碰撞");
        // The "Base" tag marks the bottom. This component also listens for FinishGame, which
        // switches the ball to the dead state.
        if (other.gameObject.tag == "Base")
        {
            EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlaySound, "bottom");
            this.transform.SetLocalPosY(m_Pillar.transform.localPosition.y - BASE_HIGH);
            EventSingleton<EventManager>.Instance.dispatchEvent(EventName.FinishGame);
        }
        else
        {
            // OnCrush runs before the snap below. In the down state it switches to CrushUpState,
            // whose ResetState records the ball position at this point. Other states keep the
            // empty default.
            _state.OnCrush();
            if (NeedPillarMove)
                this.transform.SetLocalPosY(m_Pillar.transform.localPosition.y + BALL_PILLAR_DIS);
            
            // Expects an ObstacleBase on the hit object or on its direct parent, and dispatches
            // that obstacle's index.
            ObstacleBase obstacle = other.gameObject.GetComponent<ObstacleBase>();
            if (obstacle == null)
            {
                obstacle = other.transform.parent.gameObject.GetComponent<ObstacleBase>();
            }
            EventSingleton<EventManager>.Instance.dispatchEvent<int>(EventName.BallCollider, obstacle.index);
        }
    }

    /// <summary>
    /// 触发器？
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Diamonds are triggers, not colliders; the ball only reports the touched object through
        // EatDiamond.
        if(other.gameObject.tag == "Diamond")
        {
            EventSingleton<EventManager>.Instance.dispatchEvent<GameObject>(EventName.EatDiamond, other.gameObject);
        }
    }

    //小球死亡
    private void OnBallDead()
    {
        SetState(_deadState);
    }
    //下落时，小球变更状态
    private void OnTransSuperBall()
    {
        // Slows the buff and electro particles to 0.1x while in the slow state. BallSlowState
        // dispatches EndSlow after DEFAULT_SLOW_TIME, and OnEndSlow restores speed 1 and enters
        // the super state.
        SetBuffSpeed(0.1f);
        EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlaySound, "slow");
        SetState(_slowState);
    }
    //结束减速尝试
    private void OnEndSlow()
    {
        SetBuffSpeed(1f);
        SetState(_superState);
    }

    /// <summary>
    /// 监听修改小球颜色
    /// </summary>
    /// <param name="skinId"></param>
    private void OnChangeSkin(string skinId)
    {
        Debug.Log(">>>修改皮肤：" + skinId);
        // Skin ids need at least three characters, otherwise Substring throws.
        string prefixName = skinId.Substring(0,3);
        if(prefixName == SKIN_TEXTURE)
        {
            ballMat.mainTexture = ResourceManager.LoadResource<Texture>("Textures/Ball/" + skinId, true);
            m_BallRender.material = ballMat;
        }
        else
        {
            m_BallRender.material = ResourceManager.LoadResource<Material>("Materials/Ball/" + skinId, true);
        }
    }

    /// <summary>
    /// 获取当前状态
    /// </summary>
    /// <returns></returns>
    public BallStateBase GetBallState()
    {
        return _state;
    }

    /// <summary>
    /// is pass
    /// </summary>
    /// <param name="posY"></param>
    /// <returns></returns>
    public bool HasPass(float posY)
    {
        // The ball moves toward lower y as it falls, so "passed" means at or below posY (ball at
        // 5, posY 6 returns true).
        if (this.transform.localPosition.y <= posY)
            return true;
        return false;
    }

    /// <summary>
    /// 设置相机和圆盘位置
    /// </summary>
    /// <param name="posY"></param>
    public void SetPositionY(float posY)
    {
        // The camera is placed one unit above the ball and the pillar BALL_PILLAR_DIS below it;
        // the background is not moved.
        this.transform.SetLocalPosY(posY);
        m_Camera.transform.SetLocalPosY(posY + 1);
        m_Pillar.transform.SetLocalPosY(posY - BALL_PILLAR_DIS);
    }

    //下落，状态改变
    public void ResetNormal()
    {
        // Entering DownState resets the fall speed to 0.
        m_Trail.SetActive(true);
        SetState(_downState);
    }

    /// <summary>
    /// buff
    /// </summary>
    public void SetThunder(bool show)
    {
        // Returns early when the effect already matches; activeInHierarchy is also false when a
        // parent is inactive.
        if (show == m_Electro.activeInHierarchy)
            return;

        Debug.Log(">>>展示闪电" + show);
        m_Electro.SetActive(show);
        if (show)
            EventSingleton<EventManager>.Instance.dispatchEvent<string>(EventName.PlayOneSound, "eletic");
    }
    public void ShowFireWorks()
    {
        // The one-second timer advances through TimeManager, which GameEntry updates each frame.
        fireworks.SetActive(true);
        Singleton<TimeManager>.Instance.AddOnceTimer(1f, false, delegate (object[] arg)
        {
            fireworks.SetActive(false);
        });
    }
    public void ResetAllEffect()
    {
        SetThunder(false);
        // SetBuff(0) only has an effect when a non-zero buff level is currently set.
        SetBuff(0);
    }
    public void SetBuff(int index)
    {
        Debug.Log(">>>SetBuff:" + index);
        // Values above the count are clamped. A negative index leaves every buff hidden and the
        // trail on, the same as 0.
        if (index > buffList.Count)
            index = buffList.Count;

        if (index == lastBuffIndex)
            return;
        lastBuffIndex = index;

        int count = 0;
        // The trail shows only when no buff is active. Example with 5 buffs and index 2: children
        // 0 and 1 are shown, children 2 to 4 are hidden, and the trail is hidden.
        m_Trail.SetActive(index < 1);
        for (; count < index; count++)
        {
            buffList[count].SetActive(true);
        }
            
        for(; count < buffList.Count; count++)
        {
            buffList[count].SetActive(false);
        }
    }

    private void SetBuffSpeed(float sp)
    {
        // MainModule is a struct wrapper whose setters write through to its particle system, so
        // assigning the local copy changes the system.
        ParticleSystem.MainModule main;
        for (int i = 0; i < buffParticle.Count; ++i)
        {
            main = buffParticle[i].main;
            main.simulationSpeed = sp;
        }
        main = eleParticle.main;
        main.simulationSpeed = sp;
    }
}
