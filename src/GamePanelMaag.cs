/*
 * Runs the in-game HUD: health stars, ammo text, the wave and remaining-enemy counter, three
 * ad-gated reinforcement buttons with cooldown fills, headshot banners, warning overlays,
 * crosshair tint and a per-shot bullet effect. Display looks up the child widgets on the first
 * show only, so it must run before PanelInit, which builds the health stars and loads the per-wave
 * enemy counts for the level. ShowEnemy(false) schedules the first wave; each ShowEnemy(true)
 * records one kill, and a count of zero schedules the next wave or ends the level. Messenger
 * events tie it to pausing, rewarded ads, boss warnings and the tutorial guide. The fields
 * EnemyZongshu, ShowNumEnemy, WaveNumber and IsBossOrEach are the state these paths share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using DG.Tweening;
using GameFrameWork;
using System.Collections.Concurrent;

/// <summary>
/// Unity MonoBehaviour-based UI form; the lifecycle order matters: Awake and Start register
/// Messenger listeners, Display resolves child widgets, PanelInit sets up a level.
/// </summary>
public class GamePanelMaag:BaseUIForm
{

    /// <summary>
    /// Re-read from DateManager on every Display; it picks the endless or the fixed three-wave
    /// branch in PanelInit and ShowEnemy.
    /// </summary>
    public bool IsEndless;
    /// <summary>
    /// In level mode it is 0 after PanelInit and is incremented before each wave is scheduled, so
    /// it reads 1 to 3 while a wave runs. In endless mode it is the zero-based row of the endless
    /// table.
    /// </summary>
    public int WaveNumber;       //当前波数
    /// <summary>
    /// Length of the endless table; waves past it reuse the spawn count of row MaxWaveNum.
    /// </summary>
    private int MaxWaveNum;     //最大波数
    /// <summary>
    /// Reset by PanelInit and only incremented on kills in endless mode.
    /// </summary>
    public int endlessKillNum;         //无限模式已经杀死的敌人
    /// <summary>
    /// Guards the one-time widget lookup and listener wiring in Display, so button listeners are
    /// not added twice.
    /// </summary>
    private bool isFirstOpen;   //是否第一次打开 
    private SpawnMag spawnMag;   //刷怪节点
    private PlayerMag playerMag;  //人物脚本
    /// <summary>
    /// Prefab instantiated only when BloodParent has fewer children than the requested star count.
    /// </summary>
    public GameObject BloodStar;  //血星
    private Transform EnemyIcon;      //敌人头像
    private Text BulletsNumText;  //当前弹药数量
    private GridLayoutGroup BloodParent;  //放血星的节点
    /// <summary>
    /// One fill Image per star (the star's first child), rebuilt by each PanelInit; Showblood
    /// writes fillAmount on these.
    /// </summary>
    private List<Image> BloodList;        //血量集合
    private Button CartridgeClip;         //换弹夹按钮
    private Button supportButOne;        //免死增援
    private Button supportButTwo;         //无限弹药增援
    private Button supportButThree;        //爆炸增援
    private Image supportButOneCD;           //免死增援CD
    private Image supportButTwoCD;          //无限弹药CD
    private Image supportButThreeCD;
    private Text SurplusText;                 //剩余怪物数量
    private Button returnBut;                 //返回主场景
    private Text LastLevelText;             //上一关
    private Text NowLevelText;              //这一关
    private Text NextLevelText;             //下一关
    private Text SurplusBGNameText;         //Key值
    private GameObject BossIsComingPanel;  //Boss将至面板
    private GameObject EnemyManyComingPanel;    //多数怪物即将出现
    private CanvasGroup HeadBoom;             //爆头面板
    private Image spriteHead;                //爆头icon
    private Text textHead;                   //爆头文字
    private Tween showHeadBoomTween;
    private GameObject InTheBulletIcon;      //子弹节点
    private Image InTheBulletIconCD;         //子弹子弹CD
    /// <summary>
    /// Set true whenever a wave is scheduled; the first of BossIsComing or OfLargeNumber to run
    /// clears it, so at most one warning overlay shows per wave.
    /// </summary>
    private bool IsBossOrEach;                // 判断第几次出现组队of召唤boss
    /// <summary>
    /// Wave caption parts from text 80055 split on '*'; the wave number is placed between element 0
    /// and element 1, so the text needs at least one '*'.
    /// </summary>
    private string[] SurplusTittleText;       //Key值
    private GameObject FrontSightPanel;       //准心节点未来可能去掉
    private GameObject CanBeControl;
    private float ShowTimeHead;     //爆头描述显示时间
    /// <summary>
    /// Current health in half-star units; two units per star.
    /// </summary>
    private int BloodNumAll;        //总血量
    /// <summary>
    /// Starting health set by PanelInit; ResetPanel restores BloodNumAll to it.
    /// </summary>
    private int BloodThis;          //本关卡总血量
    private int BulletsNumAll;      //总子弹数
    /// <summary>
    /// Enemies left in the current wave; decremented on each kill, and zero triggers the next wave.
    /// </summary>
    private int EnemyZongshu;       //总怪物数
    /// <summary>
    /// Wave total as a string, used as the counter's denominator; while it is null ShowEnemy does
    /// not write the counter.
    /// </summary>
    private string ShowNumEnemy;    // 显示用的怪物数量
    private int FirseWaveNum;       //第一波怪物数量
    private int SecondWaveNum;      //第二波怪物数量
    private int ThirdWaveNum;       //第三波怪物数量
    private int Jiange;             //下一波出怪时间间隔
    /// <summary>
    /// Wave size at or above which the "many enemies" overlay is shown.
    /// </summary>
    private int judgeManyenemy;     //判断怪物多的临界点
    private CanvasGroup ByAttackImg;  //受击报警
    private Tween tween;              //协程
    //---------------------------------------
    private bool isOpenThisPanel;    //剂量是否打开

    //-----------------------------
    private bool isShooting;                //抖手状态
    private Image FrontSightTween;          //准心节点
    private Tween tweenOfFront;             //补间
    /// <summary>
    /// Reset to 0 by ChangeFront on every shot; Update decides from it when to restore the white
    /// tint.
    /// </summary>
    private float TimeOfFront;              //抖手调整准星时间
    //--------------------------------
    private GameScript gameScripts;   //游戏脚本
    private string[] headboom;      //当前黑屏文字
    private Tween ToSpawnMonster;   //补间刷怪物用的
    private Camera Uicamera;        //ui相机
    /// <summary>
    /// 公共参数
    /// </summary>
    public bool BeWithoutAffect;   //无伤害
    public int BlowUpNum;          //当前关卡爆头数
    /// <summary>
    /// Delay in seconds that WaveSpawn waits before spawning a wave.
    /// </summary>
    private float BatchInterval;   //每波怪物出现的间隔时间
    private MonsterCharacter itemMonster;  //随机被选中的怪物
    //-----------------------------------------
    private  float FrontSightTime;  // 判断打枪动作是否停止、若停止则调整到准星位置、若没停止则不用调整
    /// <summary>
    /// Set when wave 1 spawns; while it is set and the guide mode is on, Update starts the
    /// crosshair guide after 4 seconds. Any click clears it.
    /// </summary>
    private  bool FrontSightBool;   //判断是否播放准心的补间、打了不该打的东西则终止播放
    /// <summary>
    /// Set when wave 2 spawns; Update turns it into one reload-guide broadcast, and a click clears
    /// it first.
    /// </summary>
    private bool MissileChangingBool;  //切换弹夹引导
    /// <summary>
    /// 免死增援动画显示
    /// </summary>
    private Sequence mSeqOne;
    /// <summary>
    /// 无限弹药动画显示
    /// </summary>
    private Sequence mSeqTwo;
    /// <summary>
    /// 爆炸动画显示
    /// </summary>
    private Sequence mSeqThree;

    //定义一个特殊效果（点击屏幕的效果、放在最上层）

    private GameObject bulletObj;

    /// <summary>
    /// Particle system inside bulletObj; its start lifetime is set per shot from the hit distance.
    /// </summary>
    private ParticleSystem bulletParticle;

    /// <summary>
    /// 加载虚拟摄像机
    /// </summary>
    void Start ()
    {
        // UI camera used by RefreshShootBulletEffect to convert screen positions to world
        // positions.
        Uicamera = GameObject.FindGameObjectWithTag("_TagUICamera").GetComponent<Camera>();
        // Five headshot captions; HeadshotShow indexes them by the consecutive headshot count
        // minus one and reuses the last one as a template for higher counts.
        headboom = new string[] { TextCsvDate.Getinstance().TextValue("80001"), TextCsvDate.Getinstance().TextValue("80002"), TextCsvDate.Getinstance().TextValue("80003"), TextCsvDate.Getinstance().TextValue("80004"), TextCsvDate.Getinstance().TextValue("80005") };
        // Seconds the headshot banner stays fully visible.
        ShowTimeHead = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.HeadBoomShowTime));
        //处于暂停状态
        Messenger.AddListener("suspendStart", delegate ()
        {
            // suspendStart is also broadcast by this class from ToWatchAd and ClosePanel, so those
            // paths freeze ToSpawnMonster too.
            suspend(true);
        });
        //结束暂停状态
        Messenger.AddListener("suspendEnd", delegate ()
        {
            suspend(false);
        });
        //复活护盾
        Messenger.AddListener("ResurrectionShield", delegate
        {
            // Hides the cooldown image first, because suppodOneEvent returns early while it is
            // active; this restarts the shield for its full duration. It relies on Display having
            // already assigned supportButOneCD.
            supportButOneCD.gameObject.SetActive(false);
            suppodOneEvent();
        });
    }
    /// <summary>
    /// 对象调用
    /// </summary>
    void Awake()
    {
        //判断是否有boss

        Messenger.AddListener("StartStarJudgment", delegate
        {
            // The tutorial target pick is broadcast from Update when the crosshair guide is due.
            StarJudgment();
        });
        Messenger.AddListener("LoadingEvent", LoadingEvent);
        Messenger.AddListener("ThisWaveHaveBoss", BossIsComing);
       // 如果有事件显示暂停页面
        Messenger.AddListener("ToWatchAd", delegate
        {
            // Acts only while the panel is shown: it blocks player input, broadcasts the pause and
            // pauses monsters, the same sequence ClosePanel uses.
            if (isOpenThisPanel)
            {
                PlayerMag.canBeControlled = false;
                Messenger.Broadcast("suspendStart");
                MonsterManager.Instance.SetPauseStatus(true);
            }
        });
        //如果看完广告隐藏暂停界面
        Messenger.AddListener("WatchAdFinish", delegate
        {
            if (isOpenThisPanel)
            {
                // Reverses the ToWatchAd pause; each support button's ad callback broadcasts
                // WatchAdFinish after granting its reward.
                Messenger.Broadcast("suspendEnd");
                PlayerMag.canBeControlled = true;
                MonsterManager.Instance.SetPauseStatus(false);
            }
        });
        //打开换弹夹按钮
        Messenger.AddListener<float>("InPlayLogo", EventInTheBulletIcon);
        //隐藏最高关卡和体力显示
        GameObject objNowMaxLevelText =GameTool.GetTheChildComponent<Image>(gameObject, "NowMaxLevelText").gameObject;
        GameObject objPhysicalStrength =GameTool.GetTheChildComponent<Image>(gameObject, "PhysicalStrength").gameObject;
        objNowMaxLevelText.SetActive(false);
        objPhysicalStrength.SetActive(false);



    }
    /// <summary>
    /// 播放换子弹动画
    /// </summary>
    /// <param name="animTime"></param>
    private void EventInTheBulletIcon( float animTime)
    {
        // Shows the reload icon and drains its fill from 1 to 0 over animTime, then hides it in
        // the tween's completion callback.
        InTheBulletIcon.SetActive(true);
        TweenFloat.Begin(InTheBulletIconCD.gameObject, 1f, 0f, animTime, value =>
        {
            InTheBulletIconCD.fillAmount = value;
        }, () => { InTheBulletIcon.SetActive(false);});
    }
    /// <summary>
    /// 暂停事件
    /// </summary>
    /// <param name="isZanting"></param>
    public void suspend(bool isZanting)
    {
        // Sets the spawn tween's timeScale to 0 to freeze it or to 1 to resume it; a null tween is
        // left alone.
        if (isZanting==true)
        {
            if (ToSpawnMonster!=null)
            {
                ToSpawnMonster.timeScale = 0;
            }
        }else
        {
            if (ToSpawnMonster != null)
            {
                ToSpawnMonster.timeScale = 1;
            }
        }
    }


    /// <summary>
    /// 显示当前页面
    /// </summary>
    public override void Display()
    {
        // Runs on every show. Only the first show does the widget lookup, while the resets below
        // run every time.
        base.Display();
        isOpenThisPanel = true;
        //刷新音乐
        SoundManager.Instance.SwitchMusic(120046);
        //初始爆头数无伤害标志为0
        BeWithoutAffect = true;
        BlowUpNum = 0;
        // Must be read before PanelInit and ShowEnemy, which branch on it.
        IsEndless = DateManager.GetInstance.GetIsEndless();
        //魔法新接api判断是否是无尽模式
        if (!isFirstOpen)
        {
            // Set at the start of the block, so any later Display skips all lookups and listener
            // registrations.
            isFirstOpen = true;  //再次显示即为无效
            //初始化各个属性
            SurplusTittleText = TextCsvDate.Getinstance().TextValue("80055").Split('*');
            EnemyIcon = GameTool.GetTheChildComponent<RectTransform>(gameObject, "EnemyIcon");
            //游戏脚本
            gameScripts = GameScript.Instance;
            BulletsNumText = GameTool.GetTheChildComponent<Text>(gameObject, "BulletsNum");
            //按钮组件
            CartridgeClip = GameTool.GetTheChildComponent<Button>(gameObject, "CartridgeClip");
            supportButOne = GameTool.GetTheChildComponent<Button>(gameObject, "supportButOne");
            supportButTwo = GameTool.GetTheChildComponent<Button>(gameObject, "supportButTwo");
            supportButThree = GameTool.GetTheChildComponent<Button>(gameObject, "supportButThree");
            //对应的CD状态
            supportButOneCD = GameTool.GetTheChildComponent<Image>(supportButOne.gameObject, "CD");
            supportButTwoCD = GameTool.GetTheChildComponent<Image>(supportButTwo.gameObject, "CD");
            supportButThreeCD = GameTool.GetTheChildComponent<Image>(supportButThree.gameObject, "CD");
            CanBeControl = GameTool.GetTheChildComponent<Image>(gameObject, "CanBeControl").gameObject;
            SurplusText = GameTool.GetTheChildComponent<Text>(gameObject, "SurplusText");
            SurplusBGNameText = GameTool.GetTheChildComponent<Text>(gameObject, "SurplusBGNameText");
            //关闭暂停界面
            returnBut = GameTool.GetTheChildComponent<Button>(gameObject, "ClosePanel");
            //刷新关卡
            LastLevelText = GameTool.GetTheChildComponent<Image>(gameObject, "Last").GetComponentInChildren<Text>();
            NowLevelText = GameTool.GetTheChildComponent<Image>(gameObject, "Now").GetComponentInChildren<Text>();
            NextLevelText = GameTool.GetTheChildComponent<Image>(gameObject, "Next").GetComponentInChildren<Text>();
            BloodParent = GameTool.GetTheChildComponent<GridLayoutGroup>(gameObject, "BloodClip");
            ByAttackImg = GameTool.GetTheChildComponent<CanvasGroup>(gameObject, "ByAttack");
            //boss来袭黑屏提示
            BossIsComingPanel = GameTool.GetTheChildComponent<Image>(gameObject, "BossIscoming").gameObject;
            //怪物很多的黑屏提示
            EnemyManyComingPanel = GameTool.GetTheChildComponent<Image>(gameObject, "EnemyIsComing").gameObject;
            FrontSightTween = GameTool.GetTheChildComponent<Image>(gameObject, "FrontSightTween");
            HeadBoom = GameTool.GetTheChildComponent<CanvasGroup>(gameObject, "HeadBoom");
            //爆头黑屏显示
            spriteHead = GameTool.GetTheChildComponent<Image>(HeadBoom.gameObject, "Icon");
            textHead = GameTool.GetTheChildComponent<Text>(HeadBoom.gameObject, "Text");
            InTheBulletIcon = GameTool.GetTheChildComponent<Image>(gameObject, "InTheBulletIcon").gameObject;
            InTheBulletIconCD = GameTool.GetTheChildComponent<Image>(InTheBulletIcon, "CD");
            //准心引导新手
            FrontSightPanel = GameTool.GetTheChildComponent<RectTransform>(gameObject, "FrontSightPanel").gameObject;
            //按激监听事件
            CartridgeClip.onClick.AddListener(ChangeCartridgeClip);
            //免死增援添加监听事件
            supportButOne.onClick.AddListener(() => {
                
                // Logs the event, then grants the reward only in the rewarded-ad success callback,
                // followed by the resume and daily-count broadcasts.
                StatisticalEvents.GetInstance().EventCall("ProtectionCover");
                ADSSdkManager.Instance.ShowRewardAd(() =>
                {
                    suppodOneEvent();
                    Messenger.Broadcast("WatchAdFinish");
                    Messenger.Broadcast("WatchVideoThisDay");
                });
            });
            supportButTwo.onClick.AddListener(() => {
                
                StatisticalEvents.GetInstance().EventCall("InfiniteAmmo");
                ADSSdkManager.Instance.ShowRewardAd(() =>
                {
                    suppodTwoEvent();
                    Messenger.Broadcast("WatchAdFinish");
                    Messenger.Broadcast("WatchVideoThisDay");
                });

            });
            supportButThree.onClick.AddListener(() => {
                
                StatisticalEvents.GetInstance().EventCall("EnergyBomb");
                ADSSdkManager.Instance.ShowRewardAd(() =>
                {
                    suppodThreeEvent();
                    Messenger.Broadcast("WatchAdFinish");
                    Messenger.Broadcast("WatchVideoThisDay");
                });
                
            });
            returnBut.onClick.AddListener(ClosePanel);
            //刷新第一次的怪物
            spawnMag = GameObject.FindGameObjectWithTag("SpawnPoint").GetComponent<SpawnMag>();
            //每波怪物的时间间隔
            Jiange = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.refreshInterval));
            //刷新人物位置
            playerMag = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>();
            //判断怪物多少的刷新阈值
            judgeManyenemy = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.MonsterTips));
            //波次怪物间隔
            BatchInterval = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.BatchInterval));
            //补间对象
            mSeqOne = DOTween.Sequence().Append(supportButOne.transform.DOScale(1.25f, 0.3f)).AppendCallback(() => { supportButOne.transform.DOScale(1f, 0.5f); }).AppendInterval(0.5f).SetLoops(-1);
            mSeqTwo = DOTween.Sequence().Append(supportButTwo.transform.DOScale(1.25f, 0.3f)).AppendCallback(() => { supportButTwo.transform.DOScale(1f, 0.5f); }).AppendInterval(0.5f).SetLoops(-1);
            mSeqThree = DOTween.Sequence().Append(supportButThree.transform.DOScale(1.25f, 0.3f)).AppendCallback(() => { supportButThree.transform.DOScale(1f, 0.5f); }).AppendInterval(0.5f).SetLoops(-1);
        }
            //暂停显示
            mSeqOne.Pause();
        mSeqTwo.Pause();
        mSeqThree.Pause();
        //控制是否可以发射子弹
        CanBeControl.SetActive(false);
        InTheBulletIcon.SetActive(false);
        FrontSightPanel.SetActive(true);
    }

    /// <summary>
    /// 播放12的动画
    /// </summary>
    public void PlaySeq12()
    {
        // Pulses the shield and ammo buttons together; StopSeq12 stops both.
        PlaySeq(mSeqOne);
        PlaySeq(mSeqTwo);
    }
    public void StopSeq12()
    {
        StopSeq(mSeqOne);
        StopSeq(mSeqTwo);
    }
    public void PlaySeqBoss()
    {
        PlaySeq(mSeqThree);
    }
    public void StopSeqBoss()
    {
        StopSeq(mSeqThree);
    }
    private void PlaySeq(Sequence seq)
    {
        // Playing only when idle keeps repeated calls from restarting the pulse mid-cycle.
        if (!seq.IsPlaying())
        {
            seq.Play();
        }
    }
    private void StopSeq(Sequence seq)
    {
        if (seq.IsPlaying())
        {
            // Rewind returns the sequence to its start and pauses it, so the button scale returns
            // to the sequence's starting value.
            seq.Rewind();
        }
    }
    ///<summary>
    ///当前页面隐藏
    /// </summary>
    public override void Hiding()
    {
        base.Hiding();
        // Cleared so the ad listeners in Awake stop pausing and resuming the game while the panel
        // is hidden.
        isOpenThisPanel = false;
    }
    /// <summary>
    /// 判断开小枪
    /// </summary>
    void Update()
    {
        // TimeOfFront is advanced again below while shooting, so the red tint clears after about
        // 0.25s without a shot: at 60 fps each frame adds about 0.033.
        TimeOfFront += Time.deltaTime;
        FrontSightTime += Time.deltaTime;

        if (isShooting)
        {
            TimeOfFront += Time.deltaTime;
            if (TimeOfFront >= 0.5f)
            {
                TimeOfFront = 0;
                isShooting = false;
                //自适应归零
                FrontSightTween.color = Color.white;
            }
        }
        // Any click stops the tutorial tweens and cancels both pending guide steps.
        if (Input.GetMouseButtonDown(0))
        {
            Messenger.Broadcast("StopMoveTweenJiaocheng");
            Messenger.Broadcast("StopTwinkleTweenJiaocheng");
            //判断切换弹夹动作
            if (MissileChangingBool == true)
            {
                //终止
                MissileChangingBool = false;
            }
            //判断小枪是否已经开
            if (FrontSightBool == true)
            {
                //终止小枪动作
                FrontSightBool = false;
            }
        }

        //判断新手动作
        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 1)
        {
            //判断切换弹夹动作
            if (MissileChangingBool == true)
            {
                //终止
                MissileChangingBool = false;
                //播放动作
                Messenger.Broadcast("MissileChangingJudgement");
            }
            else
            {
                //判断小枪是否已经开
                if (FrontSightBool == true)
                {
                    //如果超过四秒没有动作则修改至准星位置
                    if (FrontSightTime >= 4)
                    {
                        //终止小枪动作
                        FrontSightBool = false;
                        //开启动作
                        Messenger.Broadcast("StarJudgment");
                    }
                }

            }
        }

    }
    /// <summary>
    /// 刷新剩余子弹
    /// </summary>
    /// <param name="Num"></param>
    /// <param name="ValueOfSlider"></param>
    public void SetValue(string Num, float ValueOfSlider)

    {
        // Writes Num exactly as given, unlike ShowBulletsNum, which appends "/total".
        BulletsNumText.text = Num;
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="BulletsNumT"></param>
    /// <param name="bloodStar"></param>
    /// <param name="LevelNum"></param>
    public void PanelInit(int BulletsNumT,int bloodStar,int LevelNum)
    {
        //初始无尽杀怪为0
        endlessKillNum = 0;

        HeadBoom.gameObject.SetActive(false);
        //初始下一城是0
        WaveNumber = 0;
        //子弹总数
        BulletsNumAll = BulletsNumT ;
        // With a full clip the text starts as equal numbers, for example "30/30".
        BulletsNumText.text = BulletsNumT + "/" + BulletsNumAll;
        BloodList = new List<Image>();
        //隐藏增援CD
        supportButOneCD.gameObject.SetActive(false);
        supportButTwoCD.gameObject.SetActive(false);
        supportButThreeCD.gameObject.SetActive(false);
        //获取血星复制它获得血精图片集合
        float offset = (BloodParent.GetComponent<RectTransform>().rect.width - bloodStar * BloodParent.cellSize.x) / (bloodStar - 1);
        BloodParent.spacing = new Vector2(offset, 20);
        // Existing children are reused by index, and only the missing stars are instantiated.
        for (int i = 0; i < bloodStar; i++)
        {
            GameObject itemStarBlood = null;
            if (i >= BloodParent.transform.childCount)
            {
                itemStarBlood = Instantiate(BloodStar, BloodParent.transform);
            }
            else
            {
                itemStarBlood = BloodParent.transform.GetChild(i).gameObject;
            }
            BloodList.Add(itemStarBlood.transform.GetChild(0).GetComponent<Image>());
        }

        //刷新血量
        BloodNumAll = bloodStar * 2;
        BloodThis = BloodNumAll;
        Showblood();

        if (IsEndless)
        {
            // The grandparent of the level text is the whole last/now/next strip, hidden in
            // endless mode.
            LastLevelText.transform.parent.parent.gameObject.SetActive(false);
        }
        else
        {
            LastLevelText.transform.parent.parent.gameObject.SetActive(true);
            //初始化刷新的关卡数 怪物数量等数量
            LastLevelText.text = (LevelNum - 1) + "";
            NowLevelText.text = LevelNum + "";
            NextLevelText.text = (LevelNum + 1) + "";
            // Counts for the three fixed waves of this level, parsed from the level table; an
            // entry that is not an integer makes int.Parse throw.
            FirseWaveNum = int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(LevelNum, LevelOfGameDate.HorizontalDate.FirstNum));
            SecondWaveNum = int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(LevelNum, LevelOfGameDate.HorizontalDate.SecondNum));
            ThirdWaveNum = int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(LevelNum, LevelOfGameDate.HorizontalDate.ThirdNum));
            SurplusText.text = "0";
        }
    }

    /// <summary>
    /// 刷新血量
    /// </summary>
    public void ResetPanel()
    {
        //重置血量
        BloodNumAll = BloodThis;
        Showblood();
    }

    /// <summary>
    /// 玩家被打刷血
    /// </summary>
    /// <param name="bloodNum"></param>
    public void ByAttack(int  bloodNum)
    {
        // Any hit clears the no-damage flag for the rest of this showing.
        BeWithoutAffect = false;
        //被打刷血
        BloodNumAll -= bloodNum;
        Showblood();
        ByAttackTwinkle();
    }
    /// <summary>
    /// 血量显示
    /// </summary>
    private void Showblood()
    {
        //每个星星的血量
        int FullStarNum = BloodNumAll/2;
        int ShenyuBlood = BloodNumAll % 2;
        //对应血星的前几个索引
        for (int i = 0; i < FullStarNum; i++)
        {
            BloodList[i].fillAmount = 1;
        }
        //剩下的是索引
        for (int i = FullStarNum; i < BloodList.Count; i++)
        {
            BloodList[i].fillAmount = 0;
            if (ShenyuBlood == 1)
            {
                BloodList[FullStarNum].fillAmount = 0.5f;
            }
        }

    }

    /// <summary>
    /// 剩余怪物数量
    /// </summary>
    public void ShowEnemy(bool isEnemyDead = false)
    {
        
        //确定剩余怪物数

        if (isEnemyDead) { EnemyZongshu--; }
            //判断模式
            if (IsEndless)
            {
            if (isEnemyDead)
            {
                endlessKillNum++;
            }
        }
        if (IsEndless == false)
        {

            //如果怪物死了那么剩余怪物就减一
            //剩余怪物=0
            if (isEnemyDead == false)
            {
                //开始刷怪

                MonsterManager.Instance.InitMyWave();

                FrontSightTime = 0;

                WaveNumber++;
                //等待一段时间再刷怪
                IsBossOrEach = true;
                StartCoroutine(WaveSpawn(BatchInterval, () =>
                {

                    FrontSightBool = true;
                    //刷怪对应的关卡第一波
                    MonsterManager.Instance.StartByWave(1, ref FirseWaveNum);
                    EnemyZongshu = FirseWaveNum;
                    ShowNumEnemy = FirseWaveNum + "";
                    judgeIsEnemyMuch(FirseWaveNum);
                }));

            }
            else
            {
                //当怪死完的时候下一波
                //所有怪物都被消灭
                if (EnemyZongshu == 0)
                {
                    //第一波被消灭
                    if (WaveNumber == 1)
                    {
                        IsBossOrEach = true;
                        //刷第二波怪

                        FrontSightTime = 0;

                        WaveNumber++;
                        StartCoroutine(WaveSpawn(BatchInterval, () =>
                        {

                            // The reload guide is armed for Update when the second wave appears.
                            MissileChangingBool = true;
                            MonsterManager.Instance.StartByWave(2, ref SecondWaveNum);
                            EnemyZongshu = SecondWaveNum;
                            ShowNumEnemy = SecondWaveNum + "";
                            judgeIsEnemyMuch(SecondWaveNum);
                        }));


                    }
                    else if (WaveNumber == 2)
                    {
                        IsBossOrEach = true;
                        FrontSightTime = 0;
                        //刷第三波怪
                        WaveNumber++;
                        StartCoroutine(WaveSpawn(BatchInterval, () =>
                        {
                            MonsterManager.Instance.StartByWave(3, ref ThirdWaveNum);
                            EnemyZongshu = ThirdWaveNum;
                            ShowNumEnemy = ThirdWaveNum + "";
                            judgeIsEnemyMuch(ThirdWaveNum);
                        }));
                    }
                    else
                    {
                        //相当于不能发射子弹
                        CanBeControl.SetActive(true);
                        PlayerMag.canBeControlled = false;
                        Time.timeScale = 0.1f;
                        TimerBehaviour.SetTimer(gameObject, 500f, delegate
                        {
                            Time.timeScale = 1;
                            playerMag.GameOver(true);
                            CanBeControl.SetActive(false);
                        }, null, 1);
                    }
                }
            }
            // Caption for the current wave, for example parts[0] + 2 + parts[1] during wave 2.
            SurplusBGNameText.text = SurplusTittleText[0] + WaveNumber + SurplusTittleText[1];
        }
        else
        {
            if (!isEnemyDead)
            {
                // Endless start: the wave count comes from endless row WaveNumber, which is 0
                // after PanelInit.
                IsBossOrEach = true;
                MaxWaveNum = LevelOfGameDate.Getinstan().lenthOfList();
                EnemyZongshu = int.Parse(LevelOfGameDate.Getinstan().ValueOfEndless(WaveNumber, LevelOfGameDate.EndLessDateNode.NumberOfDrops));
                ShowNumEnemy = EnemyZongshu+"";
                StartCoroutine(WaveSpawn(BatchInterval, () =>
                {
                    MonsterManager.Instance.StartByEndless(EnemyZongshu, WaveNumber, MaxWaveNum);
                }));

            }else if (EnemyZongshu == 0)
            {
                IsBossOrEach = true;
                WaveNumber++;
                // Past the table, the last row's count is reused; for example, with 10 rows, wave
                // 11 spawns row 10's count.
                if (WaveNumber > MaxWaveNum)
                {
                    EnemyZongshu = int.Parse(
                        LevelOfGameDate.Getinstan().ValueOfEndless(MaxWaveNum, LevelOfGameDate.EndLessDateNode.NumberOfDrops)
                        );
                    ShowNumEnemy = EnemyZongshu+"";
                }
                else
                {
                    EnemyZongshu = int.Parse(
                        LevelOfGameDate.Getinstan().ValueOfEndless(WaveNumber, LevelOfGameDate.EndLessDateNode.NumberOfDrops)
                        );
                    ShowNumEnemy = EnemyZongshu+"";
                }
                StartCoroutine(WaveSpawn(BatchInterval, () =>
                {
                    MonsterManager.Instance.StartByEndless(EnemyZongshu, WaveNumber, MaxWaveNum);
                }));
                
            }
            // WaveNumber is a zero-based row in endless mode, so it is shown plus one.
            SurplusBGNameText.text = SurplusTittleText[0] + (WaveNumber+1) + SurplusTittleText[1];
        }
        if (ShowNumEnemy != null)
        {
            // Shows remaining over total, for example "7/12" after 5 kills in a 12-enemy wave.
            SurplusText.text = EnemyZongshu + "/" + ShowNumEnemy;
        }
        
    }
    /// <summary>
    /// 刷怪协程
    /// </summary>
    /// <returns></returns>
    IEnumerator WaveSpawn(float TimeInsert,Action finishCallBack)
    {
        // WaitForSeconds runs on scaled time, so a pause that sets Time.timeScale to 0 also delays
        // the spawn.
        yield return new WaitForSeconds(TimeInsert);
        finishCallBack();
        // Rewritten after the callback because the callback may set a new EnemyZongshu and
        // ShowNumEnemy.
        SurplusText.text = EnemyZongshu + "/" + ShowNumEnemy;
    }
    /// <summary>
    /// 显示子弹量
    /// </summary>
    /// <param name="num"></param>
    public void ShowBulletsNum(int num)
    {
        BulletsNumText.text = num + "/" + BulletsNumAll;
    }
    /// <summary>
    /// 免死增援事件
    /// </summary>
    private void suppodOneEvent()
    {
        
        // The shield duration comes from config. While it runs, monster attacks are disabled; they
        // are re-enabled when the fill tween completes.
        float AnimTimer = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.InvincibleSupport));
        if (supportButOneCD.gameObject.activeSelf)
        {
            return;
        }

        MonsterManager.Instance.SetMonsterAttackActive(false);
        //播放CD
        supportButOneCD.gameObject.SetActive(true);
        supportButOneCD.fillAmount = 1;
        TweenFloat.Begin(supportButOneCD.gameObject, 1, 0, AnimTimer, value =>
        {
            supportButOneCD.fillAmount = value;
        }, () => {
            MonsterManager.Instance.SetMonsterAttackActive(true);
            supportButOneCD.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 无限弹药增援事件
    /// </summary>
    private void suppodTwoEvent()
    {
        
        // The duration comes from config; the active cooldown image blocks a second activation
        // until the fill tween completes and hides it.
        float AnimTimer = float.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.InfiniteBulletSupport));
        //播放CD
        if (supportButTwoCD.gameObject.activeSelf)
        {
            return;
        }
        supportButTwoCD.gameObject.SetActive(true);
        supportButTwoCD.fillAmount = 1;
        if (gameScripts.IsInfiniteAmmo(true) == false)
        {
            gameScripts.IsInfiniteAmmo(false);
        }
        TweenFloat.Begin(supportButTwoCD.gameObject, 1, 0, AnimTimer, value =>
        {
            supportButTwoCD.fillAmount = value;
        }, () => {
            if (gameScripts.IsInfiniteAmmo(true))
            {
                gameScripts.IsInfiniteAmmo(false);
            }
            supportButTwoCD.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 爆炸增援
    /// </summary>
    private void suppodThreeEvent()
    {
        
        // The bomb has a fixed 5-second cooldown, and its damage comes from config and is dealt
        // once to every monster when it fires.
        float AnimTimer =5f;
        if (supportButThreeCD.gameObject.activeSelf)
        {
            return;
        }
        int Hurt =int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.BombingSupport));
        //播放CD

        supportButThreeCD.gameObject.SetActive(true);
        supportButThreeCD.fillAmount = 1;
        MonsterManager.Instance.AttackAllMonster(Hurt);
        TweenFloat.Begin(supportButThreeCD.gameObject, 1, 0, AnimTimer, value =>
        {
            supportButThreeCD.fillAmount = value;
        }, () => {
            supportButThreeCD.gameObject.SetActive(false);
        });
    }

  
    /// <summary>
    /// 换弹夹
    /// </summary>
    public void ChangeCartridgeClip()
    {
        // Reads the stored equipped-gun id, marks the player as reloading and passes the id to
        // GunMag.
        int gunId = UserFileData.GetInstance().GetIntForKey("useingGun");
        playerMag.IsLoading = true;
        GunMag.Getinstance().SetLevel(gunId, true);
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void ClosePanel()
    {
        // Pauses in the same order as ToWatchAd, then opens the pause panel on layer uilayer_1.
        PlayerMag.canBeControlled = false;
        Messenger.Broadcast("suspendStart");
        MonsterManager.Instance.SetPauseStatus(true);
        UIManager.GetInstance().ShowUIForms("suspendPanel", "uilayer_1");
    }
    /// <summary>
    /// 判断怪物数量过多
    /// </summary>
    /// <param name="num"></param>
    private void judgeIsEnemyMuch(int num)
    {
        // Example: with a threshold of 20, a 25-enemy wave shows the overlay, unless a boss
        // warning already cleared IsBossOrEach for this wave.
        if (num >= judgeManyenemy)
        {
            OfLargeNumber();
        }
    }
    /// <summary>
    /// 受击报警
    /// </summary>
    private void ByAttackTwinkle()
    {
        
        // Shows the red flash, fades it in over 0.15s and out over 0.15s, then hides it; each hit
        // builds a new sequence.
        tween = DOTween.Sequence().AppendCallback(() =>{ByAttackImg.gameObject.SetActive(true);}).Append(ByAttackImg.DOFade(1, 0.15f)).Append(ByAttackImg.DOFade(0, 0.15f)).AppendCallback(() => { ByAttackImg.gameObject.SetActive(false); });
    }
    /// <summary>
    /// boss来袭
    /// </summary>
    public void BossIsComing()
    {
        // Listens to ThisWaveHaveBoss. It shows the overlay for 1 second, only once per scheduled
        // wave.
        if (!IsBossOrEach) return;
        IsBossOrEach = false;
        DOTween.Sequence().AppendCallback(() => { BossIsComingPanel.SetActive(true); }).InsertCallback(1f, () => { BossIsComingPanel.SetActive(false); });
    }
    /// <summary>
    /// 怪物多
    /// </summary>
    public void OfLargeNumber()
    {
        if (!IsBossOrEach) return;
        IsBossOrEach = false;
        // Shares the once-per-wave flag with BossIsComing, so only the first of the two warnings
        // appears.
        DOTween.Sequence().AppendCallback(() => { EnemyManyComingPanel.SetActive(true); }).InsertCallback(1f, () => { EnemyManyComingPanel.SetActive(false); });
    }

    /// <summary>
    /// 准心抖动时间
    /// </summary>
    public void ChangeFront()
    {
        // Every shot restarts the 0.5 countdown, but only the first shot of a burst sets the red
        // tint.
        TimeOfFront = 0;
        if (isShooting)
        {
            return;
        }
        isShooting = true;
        //准心抖动状态
        FrontSightTween.color = Color.red;
    }

    /// <summary>
    /// 打击特效
    /// </summary>
    /// <param name="resPos"></param>
    private void RefreshShootBulletEffect(Vector3 resPos)
    {
        // The effect is created once from the asset factory and then reused for every shot.
        if (bulletObj == null)
        {
            //获取子弹特效
            bulletObj = gameObject.CreateLocalChild(FactoryManager.assetFactory.EffectGet("Effect_zidan"));
            bulletParticle= bulletObj.GetGameObject("zidan").GetComponent<ParticleSystem>();
        }
        // Toggled off and on so the same effect object starts again for each shot.
        bulletObj.gameObject.SetActive(false);
        bulletObj.gameObject.SetActive(true);
        //位置的转换
        Vector3 wordPos = Uicamera.ScreenToWorldPoint(resPos);
        wordPos.z = 0;

        //视角
        Vector3 vertorPos = Uicamera.ViewportToWorldPoint(new Vector2(0.5f,0.5f));
        vertorPos.z = 0;
        //设置位置
        bulletObj.transform.position = wordPos;
        
        bulletObj.transform.LookAt(vertorPos, Vector3.back);

        // Squared distance from the world origin; for example, a hit at (3, 4, 0) gives 25 and a
        // particle lifetime of 2.5.
        float distantance = wordPos.sqrMagnitude;

        bulletParticle.startLifetime = distantance / 10;

        // A one-shot timer hides the effect again.
        TimerBehaviour.SetTimer(bulletObj, 200, (object args)=> {
            bulletObj.gameObject.SetActive(false);
        }, null, 1);
    }
    /// <summary>
    /// 爆头显示
    /// </summary>
    /// <param name="numhead"></param>
    public void HeadshotShow(int numhead)
    {
        // Counts the headshot for this level and adds one to the persisted headshot total.
        BlowUpNum++;
        UserFileData.GetInstance().SetIntForKey("HeadBoomKill", UserFileData.GetInstance().GetIntForKey("HeadBoomKill") + 1);
        //显示按照当前的爆头数来话
        string textHead1 = "";
        // Counts 1 to 5 pick a caption directly; higher counts keep the part of the last caption
        // before 'X' and append "X" and the count, for example "X7".
        if (numhead <= headboom.Length)
        {
            textHead1 = headboom[numhead - 1];
        }
        else
        {
            textHead1 = headboom[headboom.Length - 1].Split('X')[0] + "X" + numhead;
        }
        textHead.text = textHead1;
        HeadBoom.alpha = 0;
        HeadBoom.gameObject.SetActive(true);
        // Killing the previous sequence lets back-to-back headshots restart the banner instead of
        // stacking fades.
        if (showHeadBoomTween != null)
        {
            showHeadBoomTween.Kill();
        }
        // Fades in over 0.3s, holds for ShowTimeHead seconds, then deactivates the banner.
        showHeadBoomTween = DOTween.Sequence().Append(HeadBoom.DOFade(1, 0.3f)).AppendInterval(ShowTimeHead).AppendCallback(() => {
            HeadBoom.DOFade(0, 0.2f);
            HeadBoom.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 清空菜单list
    /// </summary>
    public void DesToryEnemyIcon()
    {
        // The count is captured first, and Destroy takes effect at the end of the frame, so
        // GetChild(i) stays valid throughout the loop.
        int gnumOfChild = EnemyIcon.childCount;
        for (int i = 0; i < gnumOfChild; i++)
        {
            Destroy(EnemyIcon.GetChild(i).gameObject);
        }

    }

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so shot effects are not drawn
        // while the panel is inactive.
        Messenger.AddListener<Vector3>("GunShoot", RefreshShootBulletEffect);
    }
    private void OnDisable()
    {
        Messenger.RemoveListener<Vector3>("GunShoot", RefreshShootBulletEffect);
    }

    private void StarJudgment()
    {
        Dictionary<long, MonsterCharacter> listItem = MonsterManager.Instance.monsterDic;
        // Picks a random live monster by walking the dictionary to a random position. If the
        // dictionary is empty, no entry matches and itemMonster keeps its previous value.
        int randomIndex = UnityEngine.Random.Range(0, listItem.Count);

        int index = 0;
        foreach(KeyValuePair<long, MonsterCharacter> item in listItem)
        {
            if (index == randomIndex)
            {
                itemMonster = item.Value;
            }
            index++;
        }

        //从准心位置移动到目标对象位置

        NoviceGuidePanel.M_instance.MoveTweenEvent(FrontSightTween.transform.position, new Vector3(itemMonster.sliderItem.transform.position.x, itemMonster.sliderItem.transform.position.y - 0.3f, itemMonster.sliderItem.transform.position.z));
    }


    private void LoadingEvent()
    {
        // Flashes the tutorial highlight on the reload button.
        NoviceGuidePanel.M_instance.TwinkleTweenEvent(CartridgeClip.transform.position,false);
    }
}
