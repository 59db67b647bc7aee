/*
 * Drives the main menu of a gun-merging idle game: it keeps the merge grid, coin and diamond
 * counts, quick purchase, airdrop, auto merge and mode buttons in step with values stored in
 * UserFileData. Display looks up all controls and wires click handlers on its first run, and each
 * later call reloads the grid and rerolls the quick-purchase offer; the Messenger handlers
 * registered in Awake use those controls, so they rely on Display having run once. The slot layout
 * lives in the underscore-joined "AlredyBuy" string. Purchases, merges and refreshes write that
 * string, and then SaveNewGUnDate recomputes per-second income and the highest level from it. The
 * "EarningsPerSecond" event runs Profit and then RefreshFirearms, which reuses the time Profit
 * stored, while Update drives airdrops and idle guidance hints.
 */
using DG.Tweening;
using GameFrameWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainScenceMainPanel : BaseUIForm
{
    /// <summary>
    /// Stays false until the end of the first Display. It gates the one-time control lookup and
    /// handler wiring there, is passed to ShowAlReadyBuy so the first showing uses false, and lets
    /// SaveNewGUnDate broadcast SpeedCoin only after that first display.
    /// </summary>
    bool isFirstOpen = false;//首次打开则不显示解锁枪，反之显示

    //----购买逻辑----
    bool CanBuyQuick = false;//是否可以合成：金币
    /// <summary>
    /// Level of the gun offered by quick purchase. CanBuyGunNum rolls it when ChangeCoinOrGun gets
    /// true, and it is kept between rerolls; the price, the icon and the purchase itself all use
    /// it.
    /// </summary>
    int CanBuyLevel = 0;//是否可以合成等级
    /// <summary>
    /// Price of the offered level from DateManager.GetPrice; CoinChange compares it with
    /// CurrentCoin to start or stop the coin tip animation.
    /// </summary>
    decimal CoinNeed = 0m;//合成所需金币
    /// <summary>
    /// Parsed copy of the stored "CoinNumNow" string, set in ChangeCoinOrGun and Profit. Purchases
    /// write back CurrentCoin minus CoinNeed, so it must be re-read just before a purchase.
    /// </summary>
    decimal CurrentCoin = 0m;//当前金币

    decimal CurrentDiamonds = 0m;//当前钻石

    int LevelNumNow;//当前等级

    //--主页面显示--
    public Text maxLevelText;//解锁枪等级
    /// <summary>
    /// Slot components in the order of the grid children named 1, 2, 3 and so on, so index i
    /// matches entry i of the "AlredyBuy" string; Reordering rebuilds it.
    /// </summary>
    EachSynthesis[] eachSysthesis;//合成数组
    public Text NowCoinNumText;//当前金币
    public Text ReturnPerSecondText;//每秒金币数
    public Text DiamondsNum;//当前钻石数量
    Button QuickPurchase;//快捷购买
    Button Shop;//商城
    Button InfinitePatterns;//无尽模式
    Transform mCoinTipsBG;//提示背景
    /// <summary>
    /// Looping scale pulse on the coin tip background. Display builds it paused, and only
    /// PlayCoinTips and StopCoinTips start or rewind it.
    /// </summary>
    Sequence mSeqCoinTips;//提示连续动作

    Text InfinitePatternsMax;//无尽纪录
    Text InfinitePatternsPhySica;//无尽体力开销

    Button GeneralModel;//普通模式
    Text GeneralModelMax;//普通模式关卡
    Text GeneralModelPhySica;//普通模式体力开销

    Button SettingBut;//设置按钮
    Button ChoseBut;//选择其他枪按钮
    public Text ModelNameText;//枪械名字文本
    Image QuickPurchaseImg;//快捷购买可购买的枪图片

    Text PriceOfQuickBuy;//快速购买的价格

    Button AutomaticSynthesis;//自动合成(每10分钟一次)
    Transform Synthesisparents;//合成界面父物体

    Button But_SignIn;
    Button But_Task;
    Button But_DailyGift;//每日礼物
    Button BountyTaskBut;//悬赏任务按钮

    GridLayoutGroup SynthesisGrid;//底格的格子
    private RectTransform SynthesisRect;//底格格子的转换
    /// <summary>
    /// Last split of the stored slot string, refreshed by UpdateAlredyBuyGunsDate before each
    /// redraw.
    /// </summary>
    string[] AlreadyBuyGun;//已购枪类

    /// <summary>
    /// Accumulates frame time; Update resets it every 2 seconds and calls
    /// AssetBundleManager.AfterLoad at that point.
    /// </summary>
    float TimeOneSeconnds = 0;//每隔2秒刷新下计数
    ModelRotate modelRotate;//旋转物体
    /// <summary>
    /// Set only by Profit. RefreshFirearms and the reward-ad callback for auto merge read it, so
    /// they use the time from the latest Profit call.
    /// </summary>
    long UTCTimeNow;//UTC当前时间
    /// <summary>
    /// Suffix of per-day keys such as "TimesOfSynthesis" + timeDay and "WatchAd" + timeDay. Start
    /// builds it from month and day, so those counters use a new key each day.
    /// </summary>
    string timeDay;//当前日期(每天刷新文件不同的名字)

    bool IsOpenShop = false;//是否打开过商店
    int OrdinaryStrength;//普通的体力消耗
    int EndLessStrengt;//无尽的体力消耗
    /// <summary>
    /// MinCanBuyLevel and MaxCanBuyLevel are offsets below the highest owned level; CanBuyGunNum
    /// subtracts them to get the range of offered levels.
    /// </summary>
    int MinCanBuyLevel;//抢到枪的最小等级
    int MaxCanBuyLevel;//抢到枪的最大等级

    float AirdropTime = 0;//空投的计数
    /// <summary>
    /// Seconds until the next airdrop, drawn from MInnum up to MaxNum minus one, because the
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    int AirDropNeedTime;//空投需要的时间
    int MInnum;//空投出现的最小时间
    int MaxNum;//空投出现的最大时间
    Button AirdropBoxBut;//空投按钮
    //空投出现左右位置
    float LeftPos;
    /// <summary>
    /// Local x positions a quarter of the screen width left and right of the airdrop button's start
    /// position, set on the first Display.
    /// </summary>
    float RightPos;
    Tween AirDropTween;//缓动

    /// <summary>
    /// Guard that drops repeated auto-merge requests while the one-second delayed rewrite of the
    /// slots is pending.
    /// </summary>
    bool IsAutomaticSynthesis = false;//是否正在全部合成

    /// <summary>
    /// Seconds since the last mouse press; after 3 seconds without a press Update may show one
    /// guidance hint.
    /// </summary>
    float NoviceLeadTime = 0;//新手引导 计数
    /// <summary>
    /// Set when a hint has been broadcast, so no other hint fires until the next press clears it.
    /// </summary>
    bool isClickNoviceLead = false;//是否已经点击了新手引导了
    /// <summary>
    /// Slot positions of the first equal pair found by HasSynthesisPair; the SynthesisGuidanceEvent
    /// handler animates a hint between them.
    /// </summary>
    Vector3 StartPosSynthesis;
    Vector3 EndPosSynthesis;
    //自动合成的时间
    bool CanAutomaticSynthesis;//是否能使用自动合成
    /// <summary>
    /// Seconds left of the 900-second window after the last watched auto-merge ad. Profit computes
    /// it and clamps it at 0, and it changes only while the stored timestamp is non-empty.
    /// </summary>
    int AutomaticSynthesisTime;//自动合成的时间
    Text AutomaticSynthesisTextTime;//自动合成的提示文本
    int MaxOfflineRevenueTime;//离线收益最大时间
    int CanWatchVideoToGetCoinLevel;//可以通过看视频得到金币的等级

    /// <summary>
    /// Cached copy of the stored "MaxGunNow", refreshed in ChangeCoinOrGun; the endless unlock
    /// checks compare it with the config unlock level.
    /// </summary>
    int MaxgunNow;//当前所解锁的枪等级

    GameObject InfinitePatternsGamBg;//无尽模式的背景（因为无尽模式未解锁时disable掉的）

    int AllLevelNum;//总关卡数


    GameObject TaskHaveOtherGam;//任务提示图片
    GameObject SignInHaveOtherGam;//签到提示图片
    GameObject DailyGiftHaveOtherGam;//每日礼物提示图片
    OtherPanelHaveFinish otherPanelHaveFinish;//其他界面任务个数

    //随机得
    int RandomBuyUpGradeProbability;//几率上两级
    /// <summary>
    /// Number of levels added to the offered level when the upgrade offer is taken.
    /// </summary>
    int RandomBuyUpGradeLevel;//提升等级
    /// <summary>
    /// The upgrade offer can appear only when the offered level is at least this many levels below
    /// the highest owned level.
    /// </summary>
    int DiffValueMaxLevel;//跟最大等级差一为上一级的值

    int indexnum;//刷新计数

    /// <summary>
    /// Reads config values and registers Messenger listeners. Each value goes through int.Parse or
    /// float.Parse, so a non-numeric config entry throws here and stops the registrations that
    /// follow it.
    /// </summary>
    private void Awake()
    {
        MinCanBuyLevel = 
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.MinLevelRandom));//随机获取 最大可购买枪中此等级的枪
        MaxCanBuyLevel =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.MaxLevelRandom));
        Messenger.AddListener("Shopopenis", IsOpenShopEeve);
        OrdinaryStrength =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.OrdinaryStrength));
        EndLessStrengt =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.EndLessStrengt));
        MInnum =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.MinTimeRandomAirdrop));
        MaxNum =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.MaxTimeRandomAirdrop));//空投时间取配置文件中的时间范围
        // The config value is a fraction; multiplying by 100 and truncating gives the threshold
        // QuickBuy compares against Random.Range(0, 100).
        RandomBuyUpGradeProbability =
            (int)(float.Parse(ConfigXlsDate.Getinstan().
            ValueOfID("50065")) *100);
        RandomBuyUpGradeLevel =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID("50067"));
        DiffValueMaxLevel =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID("50068"));
        AirDropNeedTime = UnityEngine.Random.Range( MInnum, MaxNum);//随机获取空投需要的时间
        Messenger.AddListener("UpdateGunShow",() =>{ ShowAlReadyBuy(true); });//更新枪械显示
        // Shows the name stored for the gun in "useingGun"; ShowWhichGun writes that key.
        Messenger.AddListener("ChangeMainName", () => 
        {ModelNameText.text = DateManager.GetInstance.
                SomeGunsSomeDate(
                    UserFileData.GetInstance().
                    GetIntForKey("useingGun"), (int)DateManager.TagOgGunDate.Name); });//改变枪械名字

        Messenger.AddListener("PlayGameOne", () => { ThingOfGeneralModel(); });//点击多模式引导

        Messenger.AddListener("PurchaseGuidanceEvent", () => 
        {
            // The hint is placed 0.7 world units above the quick purchase button.
            NoviceGuidePanel.M_instance.TwinkleTweenEvent(QuickPurchase.transform.position+new Vector3(0,0.7f,0), true);//依据快捷购买的位置上方打出指引
        });

        Messenger.AddListener("SynthesisGuidanceEvent", () =>
        {
            NoviceGuidePanel.M_instance.MoveTweenEvent(StartPosSynthesis,EndPosSynthesis);
        });

        Messenger.AddListener<bool,int>("DragImageLevel", IsShowDragImg);//拖拽到此位置变红（与传入的bool Int相符的位置）

        Messenger.AddListener("EndlessUnlockEvent", () => 
        {
            NoviceGuidePanel.M_instance.TwinkleTweenEvent(InfinitePatterns.transform.position, false);//无尽模式处打引导
        });

        Messenger.AddListener("ChangeLevelOfLevel", () => 
        {
            // Uses LevelNumNow as read in the last Display, not a fresh value from storage.
            GeneralModelMax.text = "第" + LevelNumNow + "关";//更新关卡等级
        });

        MaxOfflineRevenueTime =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.MaxOfflineRevenue));//离线时间的时间数值
        CanWatchVideoToGetCoinLevel =
            int.Parse(ConfigXlsDate.Getinstan().
            ValueOfID(ConfigXlsDate.Column.WatchVideoNeedLevel));//拿到看视频金币数的等级

        BountyTaskBut = gameObject.GetTheChildComponent<Button>("BountyTaskBut");
        BountyTaskBut.onClick.AddListener(()=> 
        {
            UIManager.GetInstance().ShowUIForms("RewardTaskInterface");
        });

        Messenger.AddListener("UpdateMainPanel", OtherPanel);//刷新当前界面

        // Profit must run first: it updates UTCTimeNow, which RefreshFirearms then uses to measure
        // the time since the last refresh.
        Messenger.AddListener("EarningsPerSecond", () => 
        {
            //每秒金币收益
            Profit();
            RefreshFirearms();
        });

        Messenger.AddListener<string>("ShowTipEvent", ShowTip);//显示tip

        Messenger.AddListener("ChangeCoin", CoinChange);//更改金币
    }

    /// <summary>
    /// Opens the tips panel, then sets its text to the string found under ID in the text table.
    /// </summary>
    private void ShowTip(string ID)
    {
        UIManager.GetInstance().ShowUIForms("TipsPanel");
        TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue(ID));
    }

    /// <summary>
    /// 是否显示 拖拽图片
    /// </summary>
    /// <param name="ShowDrag">是否显示</param>
    /// <param name="DragNum">显示的枪的Int</param>
    private void IsShowDragImg(bool ShowDrag,int DragNum)
    {
        foreach (EachSynthesis Each in eachSysthesis)
        {
            if (DragNum == Each.GetLevel())
            {
                Each.IsShowBoxImg(ShowDrag);
            }
            else
            {
                Each.IsShowBoxImg(false);
            }
        }//遍历找到对应的枪，显示一个红色边框图片
        
    }


    // Use this for initialization
    private void Start()
    {
        timeDay =
            "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();
        Messenger.AddListener("WatchVideoThisDay", SetWatchVideo);
        DiamondStore = gameObject.GetTheChildComponent<Button>("DiamondStore");
        DailyTurntable = gameObject.GetTheChildComponent<Button>("DailyTurntable");

        DiamondStore.onClick.AddListener(()=> 
        {
            UIManager.GetInstance().ShowUIForms("DiamondStorePanel");

        });

        DailyTurntable.onClick.AddListener(()=> 
        {
            UIManager.GetInstance().ShowUIForms("DailyTurntablePanel");
        });
    }

    /// <summary>
    /// Runs on every "ChangeCoin" broadcast and uses CoinNeed and CurrentCoin as last set by
    /// ChangeCoinOrGun or Profit, without re-reading storage.
    /// </summary>
    private void CoinChange()
    {
        if (CoinNeed > CurrentCoin)
        {
            PlayCoinTips();
        }
        else
        {
            StopCoinTips();
        }
    }

    private void PlayCoinTips()
    {
        if (mSeqCoinTips.IsPlaying() == false)
        {
            mSeqCoinTips.Play();
        }
    }

    private void StopCoinTips()
    {
        if (mSeqCoinTips.IsPlaying() == true)
        {
            // Rewind(true) returns the background to its first-frame scale and leaves the sequence
            // paused until PlayCoinTips runs again.
            mSeqCoinTips.Rewind(true);
        }
    }

    /// <summary>
    /// Advances the airdrop, ad-refresh and idle timers each frame, then runs the idle guidance.
    /// The guidance checks go in priority order (endless unlock, then an equal pair to merge, then
    /// quick purchase), and each one returns after broadcasting, so one idle period shows at most
    /// one hint.
    /// </summary>
    private void Update()
    {
        AirdropTime += Time.deltaTime;
        TimeOneSeconnds += Time.deltaTime;
        NoviceLeadTime += Time.deltaTime;
        if (TimeOneSeconnds >= 2.0f)
        {
            TimeOneSeconnds = 0.0f;//清零
            //刷新广告展示
            AssetBundleManager.GetInstance().AfterLoad();
        }

        if (AirdropTime >= AirDropNeedTime)
        {//空投每次出现间隔随机获取的时间
            AirdropTime = 0.0f;
            // The interval is redrawn after each drop, so drops come at varying gaps within the
            // configured range.
            AirDropNeedTime = UnityEngine.Random.Range(MInnum, MaxNum);
            AirDropBox();
        }
        //新手引导
        if (Input.GetMouseButtonDown(0))
        {
            Messenger.Broadcast("StopMoveTweenJiaocheng");
            Messenger.Broadcast("StopTwinkleTweenJiaocheng");
            isClickNoviceLead = false;
            NoviceLeadTime = 0;
        }

        if (isClickNoviceLead == false)
        {
            if (NoviceLeadTime >= 3.0f)
            {
                //1.无尽引导
                if (UserFileData.GetInstance().GetBoolForKey("EndLessUnlockAlredy") == false)
                {
                    if (MaxgunNow >=
                        int.Parse(ConfigXlsDate.Getinstan().
                        ValueOfID(ConfigXlsDate.Column.EndlessOpenLevel)))
                    {
                        Messenger.Broadcast("EndlessUnlock");
                        isClickNoviceLead = true;
                        return;
                    }
                }//指引无尽模式

                //2.合并引导
                if (HasSynthesisPair(ref StartPosSynthesis,ref EndPosSynthesis) == true)
                {
                    Messenger.Broadcast("SynthesisGuidance");
                    isClickNoviceLead = true;
                    return;
                }

                //3.快速购买引导
                if (CanBuyQuick == true)
                {
                    // The purchase hint needs an affordable offer and a stored general-mode level
                    // record of exactly 2.
                    if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 2)
                    {
                        Messenger.Broadcast("PurchaseGuidance");
                        isClickNoviceLead = true;
                        return;
                    }
                }

            }
        }
        


        }//新手引导

    /// <summary>
    /// Scans the stored slot string for two different slots that hold the same non-zero entry and
    /// returns the first pair found, with slot i as the start and slot j as the end. Entries are
    /// compared as strings, so entries of 10000 or more can match too. Example: "0_3_2_3" yields
    /// slots 1 and 3. Positions come from eachSysthesis by slot index, so the string must not have
    /// more entries than the grid has slots.
    /// </summary>
    private bool HasSynthesisPair(ref Vector3 StartPos,ref Vector3 EndPos)
    {
        bool IsEquel = false;
        string[] Guns =
            UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');
        for (int i = 0; i < Guns.Length; i++)
        {//遍历当前枪械数组（等级）
            string str = Guns[i];
            for (int j = 0; j < Guns.Length; j++)
            {//内层遍历
                if (str!="0"&&Guns[j] != "0")
                {
                    if (j != i)
                    {//不等于自己且不为0
                        if (str == Guns[j])
                        {
                            //找到内存
                            StartPos = eachSysthesis[i].transform.position;
                            EndPos = eachSysthesis[j].transform.position;//传出枪的位置

                            IsEquel = true;//找到则给出
                            // The break only leaves the inner loop; the IsEquel check below ends
                            // the outer one.
                            break;
                        }
                    }
                }
                
            }
            if (IsEquel) 
            {
                break;
            }
        }
        return IsEquel;//未找到返回false
    }

    //投放空投
    void AirDropBox()
    {
        AirdropBoxBut.gameObject.SetActive(true);
        AirdropBoxBut.transform.localPosition =
            new Vector3(RightPos,
            AirdropBoxBut.transform.localPosition.y,
            AirdropBoxBut.transform.localPosition.z);

        AirDropTween = DOTween.Sequence().Append(AirdropBoxBut.transform
            .DOLocalMoveX(LeftPos,2)).AppendCallback(() =>
            {
                AirdropBoxBut.transform.DOLocalMoveX(RightPos,2);
            })
            .InsertCallback(4, () =>
            {
                AirdropBoxBut.transform.DOLocalMoveX(LeftPos,2);
            }).SetLoops(-1);

        DOTween.Sequence().InsertCallback(int.Parse(ConfigXlsDate.Getinstan()
            .ValueOfID(ConfigXlsDate.Column.RandomAirdropContinuedTime)), () =>
            {
                AirDropTween.Kill();
                AirdropBoxBut.gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// Reloads the highest level, coins and diamonds from storage and refreshes the counters and
    /// the quick-purchase button. With isChange true it also rolls a new offered level. Without it
    /// the current offer is kept and only its price and affordability are rechecked, which QuickBuy
    /// and Profit rely on.
    /// </summary>
    private void ChangeCoinOrGun(bool isChange = false)
    {
        indexnum++;
        MaxgunNow = UserFileData.GetInstance().GetIntForKey("MaxGunNow");//获取我们现有的枪的最高等级 以此来确定我们下一次刷新的时候需要减去的等级
        if (isChange)
        {
            CanBuyLevel = CanBuyGunNum(MaxgunNow);//就是获取到所有已经解锁的枪械中等级最高的枪（等级），并在两个数组范围内随机获取一个枪械等级
        }
        CoinNeed = DateManager.GetInstance.GetPrice(CanBuyLevel);//我们随机获取的等级
        CurrentCoin = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));//当前使用的金币 decimal 一般用于财物
        CurrentDiamonds = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
        //金币处理

        if (CurrentCoin >= CoinNeed)
        {
            CanBuyQuick = true;
            if (indexnum >= 2)
            { indexnum = 0; }
        }
        else
        {

            CanBuyQuick = false;
        }
        //钻石处理
        maxLevelText.text =
            "" + MaxgunNow;//最高等级的枪
        // Amounts are formatted through DateManager with 2 as the second argument; the raw
        // decimals are kept only in the fields.
        NowCoinNumText.text =
           DateManager.GetInstance.ChangeCompany(CurrentCoin, 2);//设置当前有的金币数
        DiamondsNum.text =
           DateManager.GetInstance.DiamondsNum(CurrentDiamonds, 2);
        Messenger.Broadcast("shopCoinChange");//商城界面转换金币
        QuickShow();//显示当前的快速购买枪
    }
    /// <summary>
    /// 更新枪库
    /// </summary> 
    private void RefreshFirearms() {
        // An empty stamp is seeded with the current time, which gives 0 elapsed seconds and no gun
        // on this call.
        if (UserFileData.GetInstance().GetStringForKey("RefreshFirearms") == "") {
            UserFileData.GetInstance().SetStringForKey("RefreshFirearms", UTCTimeNow + "");
        }
        long RefreshFirearmsTime = UTCTimeNow - long.Parse(UserFileData.GetInstance().
            GetStringForKey("RefreshFirearms"));
        //判断距离上次刷新是否达到60秒
        if (RefreshFirearmsTime >= 60)
        {
            long RefreshFirearmsIndex = RefreshFirearmsTime / 60;
            if (RefreshFirearmsIndex < 0)
            {
                return;
            }
            //距离1分钟的次数
            else
            {
                //刷新枪库时间
                UserFileData.GetInstance().SetStringForKey("RefreshFirearms", UTCTimeNow + "");
                //当前枪库的最大枪
                int MaxGunLevel = UserFileData.GetInstance().GetIntForKey("MaxGunNow");
                //获取配置文件里每分钟刷新枪数量的类型
                int AmountOfRefreshFirearms = int.Parse(DateManager.GetInstance.
                    SomeGunsSomeDate(MaxGunLevel, (int)DateManager.TagOgGunDate.RefreshLevel));
                //如果没有枪则不刷新
                if (AmountOfRefreshFirearms == 0)
                {
                    return;
                }
                if (DateManager.GetInstance.IsHaveNull())
                {//判断是否有空位
                    int Guntype = int.Parse(DateManager.GetInstance.
                        SomeGunsSomeDate(MaxGunLevel, (int)DateManager.TagOgGunDate.RefreshLevel));
                    if (Guntype <= 0)
                    {
                        return;
                    }
                    // Entries of 10000 or more are left out of income by SaveNewGUnDate and out of
                    // auto merging.
                    DateManager.GetInstance.insertList(10000 + Guntype);

                    ShowAlReadyBuy(true);
                    SaveNewGUnDate();
                }
            }
        }
    }
    /// <summary>
    /// On the first call it looks up every control by child name, builds the looping button
    /// animations and wires all click handlers; isFirstOpen keeps handlers from being added twice.
    /// Every call then reloads the level record and redraws the slots, labels and quick-purchase
    /// offer. It also saves the slot data, shows the gun in use, and updates the endless button and
    /// the badges.
    /// </summary>
    public override void Display()
    {
        base.Display();
        SoundManager.Instance.SwitchMusic(120047);//bgm
        LevelNumNow = UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
        if (isFirstOpen == false)
        {
            GameObject NodeBg = this.gameObject;
            otherPanelHaveFinish = transform.GetComponent<OtherPanelHaveFinish>();
            //每次一开始要打开此界面时都刷新枪库
            UserFileData.GetInstance().SetStringForKey("RefreshFirearms", TimeMag.GetInstance.getUtcNow() + "");
            maxLevelText =
                  NodeBg.GetTheChildComponent<Image>("NowMaxLevelText").GetComponentInChildren<Text>();
            GameObject CoinNumBG = NodeBg.GetTheChildComponent<Image>("CoinBG").gameObject;
            NowCoinNumText =
                CoinNumBG.GetTheChildComponent<Text>("CoinNum");
            ReturnPerSecondText =
                NodeBg.GetTheChildComponent<Text>("ReturnPerSecond");
            DiamondsNum =
                NodeBg.GetTheChildComponent<Text>("DiamondsNum");
            QuickPurchase =
                NodeBg.GetTheChildComponent<Button>("QuickPurchase");

            //快速购买按钮动画
            DOTween.Sequence().Append(
                QuickPurchase.transform.DOScale(1.05f, 1f)).AppendCallback(() =>
                {
                    QuickPurchase.transform.DOScale(1f, 1f);
                }).SetLoops(-1, LoopType.Yoyo);

            SettingBut =
                NodeBg.GetTheChildComponent<Button>("Setting");

            QuickPurchaseImg =
                QuickPurchase.gameObject.GetTheChildComponent<Image>("Image");
            PriceOfQuickBuy =
                QuickPurchase.gameObject.GetTheChildComponent<Text>("Text");
            AirdropBoxBut =
                NodeBg.GetTheChildComponent<Button>("AirdropBox");
            Shop =
                NodeBg.GetTheChildComponent<Button>("Shop");

            InfinitePatterns =
                NodeBg.GetTheChildComponent<Button>("InfinitePatterns");

            InfinitePatternsMax =
                InfinitePatterns.gameObject.GetTheChildComponent<Text>("MaxBest");
            InfinitePatternsPhySica =
                InfinitePatterns.gameObject.GetTheChildComponent<Text>("physicalNum");//Infinteparrents 无尽模式父物体

            mCoinTipsBG = NodeBg.transform.GetChildByName("GoldTipsBG");//提示背景
            mCoinTipsBG.gameObject.GetTheChildComponent<Text>("ModelName").text =
                TextCsvDate.Getinstance().TextValue("80091");//提示背景 无尽模式金币

            GeneralModel =
                NodeBg.GetTheChildComponent<Button>("GeneralModel");

            GeneralModelMax =
                 GeneralModel.gameObject.GetTheChildComponent<Text>("LevelNum");
            GeneralModelPhySica =
                 GeneralModel.gameObject.GetTheChildComponent<Text>("physicalNum");

            ChoseBut =
                NodeBg.GetTheChildComponent<Button>("ModelNameBG");
            ModelNameText =
                NodeBg.GetTheChildComponent<Text>("ModelName");
            Synthesisparents =
                NodeBg.GetTheChildComponent<Image>("Synthesis").transform;
            AutomaticSynthesis =
                NodeBg.GetTheChildComponent<Button>("AutomaticSynthesis");

            But_SignIn =
                NodeBg.GetTheChildComponent<Button>("SignIn");
            But_Task =
                NodeBg.GetTheChildComponent<Button>("Task");

            SynthesisGrid =
                NodeBg.GetTheChildComponent<GridLayoutGroup>("Synthesis");//用来获取SynthesisGrid组件
            SynthesisRect = SynthesisGrid.GetComponent<RectTransform>();//用来获取组件的具体设置

            But_DailyGift =
                NodeBg.GetTheChildComponent<Button>("DailyGifeBut");//每日礼物

            AutomaticSynthesisTextTime =
              AutomaticSynthesis.gameObject.GetTheChildComponent<Text>("AutomaticSynthesisTime");//自动合成的时间显示
            InfinitePatternsGamBg =
                InfinitePatterns.gameObject.GetTheChildComponent<RectTransform>("GameBg").gameObject;//无尽模式背景
            string StrNum = ConfigXlsDate.Getinstan()
                .ValueOfID(ConfigXlsDate.Column.EndLessStrengt);//无尽模式体力开销
            string StrNum2 = ConfigXlsDate.Getinstan()
                .ValueOfID(ConfigXlsDate.Column.OrdinaryStrength);//多模式体力开销
            TaskHaveOtherGam =
                But_Task.gameObject.GetTheChildComponent<Image>("HaveOther").gameObject;
            SignInHaveOtherGam =
                But_SignIn.gameObject.GetTheChildComponent<Image>("HaveOther").gameObject;
            DailyGiftHaveOtherGam =
                But_DailyGift.gameObject.GetTheChildComponent<Image>("HaveOther").gameObject;//对应界面提示图片
            // Hidden until AirDropBox shows it; the left and right limits below are taken from
            // this start position.
            AirdropBoxBut.gameObject.SetActive(false);//开始时先disable

            // Screen.width is an int, so the quarter uses integer division: a 1080-pixel width
            // gives limits 270 either side.
            LeftPos = AirdropBoxBut.transform.localPosition.x - (Screen.width / 4);
            RightPos = AirdropBoxBut.transform.localPosition.x + (Screen.width / 4);//左右始末位置


            AllLevelNum = LevelOfGameDate.Getinstan().AllLevelNum_();//设置总关卡数
            // A click plays a sound, hides the button, stops its movement and opens the material
            // box panel.
            AirdropBoxBut.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayAudioOnce(120048);
                AirdropBoxBut.gameObject.SetActive(false);
                AirDropTween.Kill();
                UIManager.GetInstance().ShowUIForms("MaterialBox");
            });

            // Fills eachSysthesis before anything below reads the slots.
            Reordering();//设置合成界面

            StartCoroutine(SetEachItemSc());

            QuickPurchase.onClick.AddListener(QuickBuy);//快速购买
            Shop.onClick.AddListener(ShopEvent);//商店按钮
            InfinitePatterns.onClick.AddListener(ThingOfInfinitePatterns);//无尽模式按钮
            GeneralModel.onClick.AddListener(ThingOfGeneralModel);//普通模式按钮
            ChoseBut.onClick.AddListener(() =>
            {
                Messenger.Broadcast("CloseModel");
                UIManager.GetInstance().ShowUIForms("ChoseOtherGuns");
            });//选择按钮（选择主界面当前要展示的枪）
            // Within the 900-second window after an ad, merging is free. Otherwise a rewarded ad
            // runs first, and once it finishes the handler merges, counts the view and starts a
            // new window from UTCTimeNow of the last Profit call.
            AutomaticSynthesis.onClick.AddListener(() =>
            {
                if (CanAutomaticSynthesis)
                {
                    AutomaticSynthesisEvent();//自动合成按钮
                }
                else
                {
                    ADSSdkManager.Instance.ShowRewardAd(() => {
                        StatisticalEvents.GetInstance().EventCall("AutomaticSynthesis");//统计活动
                        AutomaticSynthesisEvent();//播放视频
                        Messenger.Broadcast("WatchVideoThisDay");//统计
                        UserFileData.GetInstance().SetStringForKey("EveryDayAutomaticSynthesis", UTCTimeNow + "");//自动合成每日冷却时间
                    });//播放奖励视频
                }
            });

            SettingBut.onClick.AddListener(() =>
            {
                Messenger.Broadcast("CloseModel");
                UIManager.GetInstance().ShowUIForms("SettingPanel");
            });//设置界面

            But_SignIn.onClick.AddListener(() =>
            {
                UIManager.GetInstance().ShowUIForms("Checkin");
            });//签到界面

            But_Task.onClick.AddListener(() =>
            {
                UIManager.GetInstance().ShowUIForms("TaskPanel");
            });

            But_DailyGift.onClick.AddListener(() =>
            {
                UIManager.GetInstance().ShowUIForms("DailyGift");
            });
            float EndlessJumpTime =
                float.Parse(ConfigXlsDate.Getinstan()
                .ValueOfID(ConfigXlsDate.Column.EndlessJumpTime));//无尽跳动时间
            float NormalJumpTime =
                float.Parse(ConfigXlsDate.Getinstan()
                .ValueOfID(ConfigXlsDate.Column.StartJumpTime));//普通跳动时间
            //无尽模式按钮跳动
            DOTween.Sequence().Append(InfinitePatterns.transform
                .DOScale(1.1f, 0.5f)).AppendCallback(() =>
                {
                    InfinitePatterns.transform.DOScale(1f, 0.5f);
                }).AppendInterval(2f).SetLoops(-1);
            //普通模式按钮跳动
            DOTween.Sequence().Append(GeneralModel.transform
                .DOScale(1.1f, 0.5f)).AppendCallback(() =>
                {
                    GeneralModel.transform.DOScale(1f, 0.5f);
                }).AppendInterval(2f).SetLoops(-1);

            // Created paused; CoinChange and the endless unlock state decide when it runs.
            mSeqCoinTips = DOTween.Sequence().Append(mCoinTipsBG
                .DOScale(1.5f, 0.5f)).AppendCallback(() =>
                {
                    mCoinTipsBG.DOScale(1f, 0.2f);
                }).AppendInterval(2f).SetLoops(-1);

            mSeqCoinTips.Pause();

            DOTween.Sequence().Append(AutomaticSynthesis.transform
                .DOScale(1.05f, 1f)).AppendCallback(() =>
                {
                    AutomaticSynthesis.transform.DOScale(1f, 1f);
                }).SetLoops(-1, LoopType.Yoyo);
        }
        // Passes false on the first display and true on later ones.
        ShowAlReadyBuy(isFirstOpen);
        Messenger.Broadcast("ShowModel");
        InfinitePatternsMax.text =
                UserFileData.GetInstance().GetIntForKey("RecordOfInfinitePatterns") + "";//无尽模式最大关卡数

        InfinitePatternsPhySica.text = "x" + EndLessStrengt; ;//无尽模式消耗体力
        GeneralModelMax.text =
            "第" + LevelNumNow + "关";//当前显示关卡数
        GeneralModelPhySica.text = "x" + OrdinaryStrength; ;//多模式消耗体力
        // Rolls a fresh offer each time the panel is shown; SaveNewGUnDate then recomputes income
        // and the highest level from the slots.
        ChangeCoinOrGun(true);
        SaveNewGUnDate();

        // Shows the stored gun again, because SaveNewGUnDate calls ShowWhichGun only when the
        // highest level changes.
        ShowWhichGun(UserFileData.GetInstance().GetIntForKey("useingGun"));
        isFirstOpen = true;

        UpdateInfinitePatterns();
        Messenger.Broadcast("UpdateMainPanel");
    }

    //解锁需求等级解锁了无尽模式
    void UpdateInfinitePatterns()
    {
        if (MaxgunNow >=//超过设定等级？ 取无尽的枪了解锁的等级
            int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.EndlessOpenLevel)))
        {
            InfinitePatterns.image.sprite =
                FactoryManager.assetFactory.LoadTaskSprite("UIsprite/endless_icon");
            InfinitePatternsGamBg.SetActive(true);
            mCoinTipsBG.gameObject.SetActive(true);
            CoinChange();
        }
        else
        {
            InfinitePatterns.image.sprite =
                FactoryManager.assetFactory.LoadTaskSprite("UIsprite/tiaozhanmoshisuo");
            InfinitePatternsGamBg.SetActive(false);
            mCoinTipsBG.gameObject.SetActive(false);
            StopCoinTips();
        }
    }


    IEnumerator SetEachItemSc()
    {
        //获取延迟1帧
        yield return 0;
    }

    /// <summary>
    /// Hides all three badges first, then shows each one whose panel reports something to claim, so
    /// a badge goes away once its panel has nothing left.
    /// </summary>
    void OtherPanel()
    {
        TaskHaveOtherGam.SetActive(false);
        SignInHaveOtherGam.SetActive(false);
        DailyGiftHaveOtherGam.SetActive(false);
        //显示是否有待领取
        if (otherPanelHaveFinish.TaskHaveFinish())
        {
            TaskHaveOtherGam.SetActive(true);
        }//任务
        if (otherPanelHaveFinish.SignHaveFinish())
        {
            SignInHaveOtherGam.SetActive(true);
        }
        if (otherPanelHaveFinish.DailyGiftHaveFinish())
        {
            DailyGiftHaveOtherGam.SetActive(true);
        }
    }
    private void ShowMapImg()
    {
        if (LevelNumNow > AllLevelNum)
        {
            /*当前关卡超过了关卡总数*/
            int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(AllLevelNum,
                LevelOfGameDate.HorizontalDate.LevelScence));
        }
        else
        {
            int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(LevelNumNow,
                LevelOfGameDate.HorizontalDate.LevelScence));
        }
    }

    /// <summary>
    ///  界面显示的方式
    /// </summary>
    /// <param name="transGam"></param>
    /// <param name="numStr">需要显示的数字</param>
    /// <param name="path"></param>
    private void ShowRecord(Transform transGam, string numStr, string path)
    {

        char[] StrNumChar = numStr.ToCharArray();
        int CharNum = StrNumChar.Length;
        for (int i = 0; i < transGam.childCount; i++)
        {
            GameObject.Destroy(transGam.GetChild(i).gameObject);
        }
        float width = FactoryManager.assetFactory.LoadTaskSprite(path + StrNumChar[0].ToString()).rect.width;

        for (var i = 0; i < StrNumChar.Length; i++)
        {
            GameObject Nums = FactoryManager.assetFactory.OtherGame("Prefabs/OtherGame/AchievementNum");//获取图片载体
            Nums.GetComponent<Image>().sprite =
                FactoryManager.assetFactory.LoadTaskSprite(path + StrNumChar[i].ToString());//赋值图片
            Nums.transform.parent = transGam;//设置父物体
            Nums.transform.localScale = new Vector3(1, 1, 1);
            Nums.transform.GetComponent<RectTransform>().anchoredPosition =
                new Vector3(width * i, 0, 0);
        }
    }
    /// <summary>
    /// 点击别的物体后隐藏
    /// </summary>
    private void EjectThis()
    {
        transform.DOMoveY(0, 0.5f);
        if (modelRotate == null)
        {
            modelRotate = GameObject.Find("ModelCmera").GetComponent<ModelRotate>();
        }
        modelRotate.TweenMove();
    }

    /// <summary>
    /// Runs on the EarningsPerSecond event. It first refreshes the auto-merge countdown, which
    /// keeps ticking inside a game scene, and then, outside a scene, pays income for the time since
    /// "lastProfitTime". The stamp is not advanced while in a scene, so all the time spent in a
    /// game becomes one gap when the menu is back, capped at MaxOfflineRevenueTime.
    /// </summary>
    void Profit()
    {
        CurrentCoin = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
        UTCTimeNow = TimeMag.GetInstance.getUtcNow();

        if (string.IsNullOrEmpty(UserFileData.GetInstance().GetStringForKey("EveryDayAutomaticSynthesis")))
        {
            CanAutomaticSynthesis = false;
        }
        else
        {
            // Example: an ad watched 100 seconds ago gives 900 - 100 = 800 seconds left, shown as
            // 00:13:20.
            AutomaticSynthesisTime = 900 -
                (int)(UTCTimeNow - long.Parse(UserFileData.GetInstance().GetStringForKey("EveryDayAutomaticSynthesis")));
            if (AutomaticSynthesisTime < 0)
            {
                CanAutomaticSynthesis = false;
                AutomaticSynthesisTime = 0;
            }
            else
            {
                CanAutomaticSynthesis = true;
            }
        }
        ShowAutomaticSynthesisTextTime();//更新UI时间显示

        if (GameScript.Instance.mIsInScene == true)
        {
            return;
        }

        long ElapsedTime = 1;

        // A missing stamp counts as one second and seeds the stamp.
        if (UserFileData.GetInstance().GetStringForKey("lastProfitTime") == "")
        {
            ElapsedTime = 1;
            UserFileData.GetInstance().SetStringForKey("lastProfitTime", UTCTimeNow + "");
        }
        else
        {
            ElapsedTime = UTCTimeNow -
                          long.Parse(UserFileData.GetInstance().GetStringForKey("lastProfitTime"));//计算离线时间
            if (ElapsedTime > MaxOfflineRevenueTime)
            {
                ElapsedTime = MaxOfflineRevenueTime;
            }
            else if (ElapsedTime < 0)
            {
                return;
            }
        }


        decimal ChangeReturnPerSecond = 0;

        // The doubled rate applies only while the flag "DiamondStoreType_2" is set; the rate label
        // shows whichever rate applies.
        if (UserFileData.GetInstance().GetBoolForKey("DiamondStoreType_"+2) == false)
        {//获取当前存储的枪械金币收益
            ChangeReturnPerSecond = decimal.Parse(UserFileData.GetInstance().GetStringForKey("ReturnPerSecond"));//当前收益
        }
        else
        {
            ChangeReturnPerSecond = decimal.Parse(StringArithmetic.GetInstance()
                .multipy(UserFileData.GetInstance().GetStringForKey("ReturnPerSecond"), "2"));//翻倍后的金收益
        }
        ReturnPerSecondText.text =
            "+" + DateManager.GetInstance.ChangeCompany(ChangeReturnPerSecond, 2) + "/秒";
        // A gap of 300 seconds or more is treated as offline time. The base rate times the gap is
        // handed to the offline reward panel and not added here. A shorter gap adds the rate shown
        // above for each second of it (at least one), doubled while the diamond store flag is on.
        if (ElapsedTime >= 300)
        {//五分钟以上执行 客户端的操作
            TimeMag.GetInstance.allearnnum =
                StringArithmetic.GetInstance().multipy(UserFileData.GetInstance().
                GetStringForKey("ReturnPerSecond"), ElapsedTime + "");//每秒收益 * 离线时间 = 离线收益
            UIManager.GetInstance().ShowUIForms("OfflineRetwardPanel");
        }
        else
        {
            //五分钟之内的收益计算
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().
                AddString(CurrentCoin + "", ChangeReturnPerSecond * Math.Max(ElapsedTime, 1) + ""));
        }

        UserFileData.GetInstance().SetStringForKey("lastProfitTime", UTCTimeNow + "");//更新时间
        // ChangeCoinOrGun re-reads the coins just written and keeps the current offer; ChangeCoin
        // then updates the tip animation.
        ChangeCoinOrGun();
        StrengthMag.GetInstance().AddStrength(UTCTimeNow);//体力每次打开 留存体力不会为负数
        Messenger.Broadcast("ChangeCoin");

    }

    /// <summary>
    /// Splits the remaining seconds into hours, minutes and seconds, each padded by Weishu, so 3725
    /// seconds gives 01:02:05.
    /// </summary>
    void ShowAutomaticSynthesisTextTime()
    {
        int HourTime = AutomaticSynthesisTime / 3600;
        int MinuteTime = (AutomaticSynthesisTime % 3600) / 60;
        int SecondTime = (AutomaticSynthesisTime % 3600) % 60;
        AutomaticSynthesisTextTime.text = Weishu(HourTime) + ":" + Weishu(MinuteTime) + ":" + Weishu(SecondTime);
    }

    /// <summary>
    /// Pads values below 10 with a leading zero: 7 gives 07 and 12 stays 12.
    /// </summary>
    string Weishu(int num)
    {
        string Snum = num + "";
        if (num < 10)
        {
            Snum = "0" + num;
        }
        return Snum;
    }

    public override void Hiding()
    {
        Messenger.Broadcast("CloseModel");
        base.Hiding();
    }

    #region 选枪

    /// <summary>
    /// Buys the offered level into an empty slot. It first refreshes coins from storage while
    /// keeping the offer, then either opens the random upgrade panel or buys directly. Every
    /// purchase path takes the same CoinNeed, adds one to the "NumOfGunBuy_" counter of the level
    /// placed, redraws and saves the slots, and rolls a new offer. When coins fall short it opens
    /// the video coin panel if daily reward uses remain and the level record reaches the config
    /// level; otherwise it shows the not-enough-coins tip.
    /// </summary>
    void QuickBuy()
    {
        ChangeCoinOrGun();//按存储的最新金币判断和扣费
        if (CanBuyQuick)
        {//可以购买
            Reordering();
            if (DateManager.GetInstance.IsHaveNull())//可以放开
            {//空的
                // Example: with a highest level of 12 and DiffValueMaxLevel 3, only offers of
                // level 9 or lower can roll for an upgrade.
                if (CanBuyLevel <= MaxgunNow - DiffValueMaxLevel)
                {
                    // Random.Range(0, 100) returns 0 to 99 and the test uses <=, so a threshold of
                    // 25 passes on 26 of the 100 values.
                    if (UnityEngine.Random.Range(0, 100) <= RandomBuyUpGradeProbability)
                    {
                        UIManager.GetInstance().ShowUIForms("RandomUpgrade");
                        Messenger.Broadcast<int, int>("RandomUpdrage", CanBuyLevel, CanBuyLevel + RandomBuyUpGradeLevel);//回调传NUM
                        // The first action places the upgraded level and the second the offered
                        // level, and the panel invokes one of them. Both lambdas read CanBuyLevel,
                        // CurrentCoin and CoinNeed when invoked, so the coins charged come from
                        // whatever those fields hold at that moment.
                        Messenger.Broadcast<Action, Action>("RandomUpdrageParameter", () =>
                        {//先执行第一个动作
                            DateManager.GetInstance.insertList(CanBuyLevel + RandomBuyUpGradeLevel);//Item中生成枪械

                            UserFileData.GetInstance().SetStringForKey("CoinNumNow", CurrentCoin - CoinNeed + "");//现有金币

                            Messenger.Broadcast("ChangeCoin");//转换金币

                            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + (CanBuyLevel + RandomBuyUpGradeLevel),
                            UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + (CanBuyLevel + RandomBuyUpGradeLevel)) + 1);//当前生成枪械的数量

                            SoundManager.Instance.PlayAudioOnce(120104);//成功生成购买音效
                            ShowAlReadyBuy();//列出已拥有枪械
                            SaveNewGUnDate();
                            ChangeCoinOrGun(true);
                        }, () =>
                        {
                            DateManager.GetInstance.insertList(CanBuyLevel);
                            UserFileData.GetInstance().SetStringForKey("CoinNumNow", CurrentCoin - CoinNeed + "");
                            Messenger.Broadcast("ChangeCoin");
                            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + CanBuyLevel,
                            UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + CanBuyLevel) + 1);
                            SoundManager.Instance.PlayAudioOnce(120104);
                            ShowAlReadyBuy();
                            SaveNewGUnDate();
                            ChangeCoinOrGun(true);
                        });
                        // Returns so nothing is bought until the panel invokes one of the actions.
                        return;
                    }
                    else
                    {
                        DateManager.GetInstance.insertList(CanBuyLevel);
                        UserFileData.GetInstance().SetStringForKey("CoinNumNow", CurrentCoin - CoinNeed + "");
                        Messenger.Broadcast("ChangeCoin");

                        UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + CanBuyLevel,
                            UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + CanBuyLevel) + 1);

                        SoundManager.Instance.PlayAudioOnce(120104);//生成后给予界面显示和获得金币数量音效
                        ShowAlReadyBuy();
                        SaveNewGUnDate();
                        ChangeCoinOrGun(true);
                    }
                }
                else
                {
                    DateManager.GetInstance.insertList(CanBuyLevel);
                    UserFileData.GetInstance().SetStringForKey("CoinNumNow", CurrentCoin - CoinNeed + "");
                    Messenger.Broadcast("ChangeCoin");

                    UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + CanBuyLevel,
                        UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + CanBuyLevel) + 1);



                    SoundManager.Instance.PlayAudioOnce(120104);//生成后给予界面显示和获得金币数量音效
                    ShowAlReadyBuy();
                    SaveNewGUnDate();
                    ChangeCoinOrGun(true);
                }

            }
            else
            {
                // With no empty slot it plays a failure sound and shows a tip, and no coins are
                // taken.
                SoundManager.Instance.PlayAudioOnce(120049);
                UIManager.GetInstance().ShowUIForms("TipsPanel");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80010"));

            }
        }
        else
        {//不能购买
            if (UserFileData.GetInstance().GetIntForKey("EveryDayRewardTime") > 0)
            {
                if (LevelNumNow >= CanWatchVideoToGetCoinLevel)
                {
                    Messenger.Broadcast("CloseModel");
                    UIManager.GetInstance().ShowUIForms("VideoGetCoinRetward");
                    StatisticalEvents.GetInstance().EventCall("ShortageOfGoldCoins");//活动统计

                }
                else
                {
                    UIManager.GetInstance().ShowUIForms("TipsPanel");
                    TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80008"));//金额不足显示
                    SoundManager.Instance.PlayAudioOnce(120055);//购买失败

                }
            }
            else
            {
                UIManager.GetInstance().ShowUIForms("TipsPanel");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80008"));//金额不足显示
                SoundManager.Instance.PlayAudioOnce(120055);//购买失败
            }

        }
    }

    /// <summary>
    /// Toggles IsOpenShop through the Shopopenis event, hides the model and opens the shop.
    /// </summary>
    void ShopEvent()
    {
        Messenger.Broadcast("Shopopenis");
        Messenger.Broadcast("CloseModel");
        UIManager.GetInstance().ShowUIForms("ShopPanel");
    }

    /// <summary>
    /// Starts endless mode once the highest level reaches the config unlock level. EduceStrength
    /// deducts stamina before loading, and when it returns false the stamina panel opens instead.
    /// The scene comes from the integer Random.Range, so it is from 1 up to one less than
    /// "AlredyLockMap".
    /// </summary>
    public void ThingOfInfinitePatterns()
    {//无尽模式未达到解锁等级
        if (MaxgunNow < int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.EndlessOpenLevel)))
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80015"));
            //点击无尽模式未达到解锁等级时显示
        }
        else
        {
            if (StrengthMag.GetInstance().EduceStrength(EndLessStrengt) == false)
            {
                Messenger.Broadcast("CloseModel");
                UIManager.GetInstance().ShowUIForms("PhysicalInterface");
            }
            else
            {
                int levelScence;

                {
                    levelScence =
                        UnityEngine.Random.Range(1, UserFileData.GetInstance().GetIntForKey("AlredyLockMap"));//随机获取已解锁的地图
                }
                StatisticalEvents.GetInstance().EventCall("EndlessMode");//活动统计
                // Runs after the scene loads: it marks endless mode as entered, which ends the
                // endless hint in Update, closes the merge panels and starts the game in endless
                // mode.
                ScenesLoad.LoadLevel((ScenesType)levelScence, () =>
                  {
                      UserFileData.GetInstance().SetBoolForKey("EndLessUnlockAlredy", true);
                      Messenger.Broadcast("GameStart");//进入无尽模式 游戏开始
                      CloseNotGameUI();//关闭不相关界面

                      DateManager.GetInstance.SetIsEndLess(true);//设置无尽模式为true
                      GameScript.Instance.StartPlayGame();

                  });
            }
        }
    }

    /// <summary>
    /// Starts the level in LevelNumNow as read in the last Display. Past the last level it shows a
    /// tip and returns before any stamina is taken. The scene index comes from that level's row in
    /// the level table.
    /// </summary>
    public void ThingOfGeneralModel()
    {
        if (LevelNumNow > AllLevelNum)
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel");
            TipMag.Instance.ShowText("暂无后续关卡");
            return;
        }

        if (StrengthMag.GetInstance().EduceStrength(OrdinaryStrength) == false)
        {
            Messenger.Broadcast("CloseModel");
            UIManager.GetInstance().ShowUIForms("PhysicalInterface");
        }//体力不够
        else
        {
            int levelScence = //ValveOfnum 地图数量
                int.Parse(LevelOfGameDate.Getinstan().ValveOfNum(LevelNumNow, LevelOfGameDate.HorizontalDate.LevelScence));//获取关卡场景
            // The event ID is 30000 plus the level, so level 7 reports 30007.
            StatisticalEvents.GetInstance().StartLevel("" + (30000 + LevelNumNow));//活动统计
            ScenesLoad.LoadLevel((ScenesType)levelScence, () =>
              {
                  Messenger.Broadcast("GameStart");
                  CloseNotGameUI();//关闭不相关界面
                  DateManager.GetInstance.SetIsEndLess(false);//设置无尽模式为false
                  GameScript.Instance.StartPlayGame();

              });
        }
    }
    /// <summary>
    /// 吧已经存储好的枪械列表显示出来
    /// </summary>
    public void ShowAlReadyBuy(bool isFirstShow = true)
    {
        UpdateAlredyBuyGunsDate();
        for (int i = 0; i < AlreadyBuyGun.Length; i++)
        {
            eachSysthesis[i].InitializationLevel(int.Parse(AlreadyBuyGun[i]), isFirstShow);
        }
    }

    void UpdateAlredyBuyGunsDate()
    {
        AlreadyBuyGun =
            UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');
    }

    /// <summary>
    /// 保存已经确认的枪械显示(新)
    /// </summary>
    public void SaveNewGUnDate()
    {
        int MaxGun = 0;//最大的枪械等级
        int ThisGun = 0;
        Reordering();//数组最新

        decimal ReturnValue = 0;
        string gunvalue = "";//计算值
        for (int i = 0; i < eachSysthesis.Length; i++)
        {
            if (i > 0)
            {
                gunvalue += "_";//分割符
            }
            ThisGun = eachSysthesis[i].GetLevel();//当前遍历的数组内枪的等级
            if (ThisGun != 0 && ThisGun < 10000)
            {//检测枪械等级是否在不正常文件取值
                ReturnValue += decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(ThisGun,(int)DateManager.TagOgGunDate.SpeedOfCoin));//获取值
                MaxGun = ThisGun > MaxGun ? ThisGun : MaxGun;//状态如果满足则给不满足则传值
            }
            gunvalue += ThisGun;
        }
        // This block runs before "AlredyBuy" is written below, so anything it triggers that reads
        // the stored slots sees the previous string.
        if (MaxGun != UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            UserFileData.GetInstance().SetIntForKey("MaxGunNow", MaxGun);

            SoundManager.Instance.PlayAudioOnce(120106);
            UIManager.GetInstance().ShowUIForms("NewGun");

            Messenger.Broadcast("CloseModel");
            ShowWhichGun(MaxGun);
            Messenger.Broadcast("ChangeLevel");
            ChangeCoinOrGun(true);

            StatisticalEvents.GetInstance().SetUserLevel(MaxGun);//活动统计

            UpdateInfinitePatterns();
        }//最大枪械等级变更Show
        UserFileData.GetInstance().SetStringForKey("AlredyBuy", gunvalue);

        UserFileData.GetInstance().SetStringForKey("ReturnPerSecond", ReturnValue + "");//赋值时的字符串

        if (isFirstOpen == true)
        {
            Messenger.Broadcast("SpeedCoin");
        }

        // Redraws the slots from the string just saved and rechecks the current offer without
        // rerolling it.
        ShowAlReadyBuy();
        ChangeCoinOrGun();//已经购买了当前的枪 获取最新的枪 和显示的枪
    }

    /// <summary>
    /// 吧合成界面重新赋值
    /// </summary>
    void Reordering()
    {
        eachSysthesis = new EachSynthesis[Synthesisparents.childCount];
        for (int i = 1; i < Synthesisparents.childCount + 1; i++)
        {
            //按子物体名称顺序获取
            eachSysthesis[i - 1] = Synthesisparents.Find("" + i).GetComponentInChildren<EachSynthesis>();
        }
    }

    /// <summary>
    /// Saves the gun as the one in use before it looks for the model camera, so the choice is kept
    /// even when the ModelCmera object is absent. In that case nothing is shown, and the lookup is
    /// tried again on the next call.
    /// </summary>
    public void ShowWhichGun(int indexOfGun)
    {
        UserFileData.GetInstance().SetIntForKey("useingGun", indexOfGun);

        if (modelRotate == null)
        {
            GameObject ModelRotational = GameObject.Find("ModelCmera");
            if (ModelRotational != null)
            {
                modelRotate = ModelRotational.GetComponent<ModelRotate>();
            }
            else
            {
                return;
            }
        }

        modelRotate.ChangeModelOfGun(indexOfGun);
    }

    /// <summary>
    /// 卖掉枪并给出枪的金币
    /// </summary>
    /// <param name="GunIndex"></param>
    public void SellThisGun(int GunIndex)
    {
        UserFileData.GetInstance().SetStringForKey("CoinNumNow",
         decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(GunIndex, (int)DateManager.TagOgGunDate.Coin)) + "");
        Messenger.Broadcast("ChangeCoin");
    }

    /// <summary>
    /// 是否成功卖出物品
    /// </summary>
    /// <param name="GunLevel"></param>
    /// <returns></returns>
    public bool CanSell(int GunLevel)
    {
        bool Sure = true;
        string[] Guns = UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');

        int MaxGunCount = 0;
        if (GunLevel == UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {//当前位最大值枪
            foreach (string Str in Guns)
            {
                if (Str == maxLevelText.text)
                {
                    MaxGunCount++;
                }
            }//遍历枪械等级是否等于最大值
            if (MaxGunCount < 2)
            {//是最大值枪 且枪的数量最少两把 没有就不能卖
                Sure = false;
            }
        }
        return Sure;
    }
    #endregion

    /// <summary>
    /// Merges every mergeable gun at once. It collects the stored levels below 10000 and merges
    /// them with hecheng; if that lowered the count, it plays an effect and rewrites the slots one
    /// second later. If nothing merged, it clears the guard and returns at once.
    /// </summary>
    void AutomaticSynthesisEvent()
    {
        Messenger.Broadcast("StopOpenBox");

        if (IsAutomaticSynthesis == true)
        {
            return;
        }
        IsAutomaticSynthesis = true;

        string[] Guns = UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');
        List<int> GunsLevel = new List<int>();

        // Entries of 10000 or more are kept out of merging and keep their slots. Zeros mark empty
        // slots and are skipped.
        for (int i = 0; i < Guns.Length; i++)
        {
            if (Guns[i] != "0")
            {
                if (int.Parse(Guns[i]) < 10000)
                {
                    GunsLevel.Add(int.Parse(Guns[i]));
                }
            }
        }
        // Sorting puts equal levels next to each other, so hecheng merges the smallest levels
        // first.
        GunsLevel.Sort();//简单排序

        int OpeLenth = GunsLevel.Count;
        GunsLevel = hecheng(GunsLevel);
        // An unchanged count means no pair was merged.
        if (GunsLevel.Count == OpeLenth)
        {
            IsAutomaticSynthesis = false;
            return;
        }//运算前拿到的数量与运算出的数量相比较

        //合成后显示
        FactoryManager.assetFactory.EffectGet("Effect_zidonghecheng")
            .transform.position = Synthesisparents.position;

        // Example: a stored "3_3_0_10002" merges to [4]; if a level 1 gun landed in slot 2 during
        // the delay, the rebuild gives "4_0_1_10002".
        DOTween.Sequence().InsertCallback(1, () =>
        {
            GunsLevel.Sort();
            GunsLevel.Reverse();
            string ReorderingStr = "";
            string[] GunsNow = UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');
            int MergedIndex = 0;
            // Rebuilds the underscore-joined slot string with the same slot count as before.
            // The 10000+ entries and the guns that came into empty slots during the delay stay
            // at their slots as they are now; merged levels fill the other slots from the front in
            // descending order, then zeros. Slot 0 gets no leading separator.
            for (int i = 0; i < Guns.Length; i++)
            {
                if (int.Parse(Guns[i]) >= 10000 || (Guns[i] == "0" && GunsNow[i] != "0"))
                {
                    ReorderingStr += (i == 0 ? "" : "_") + GunsNow[i];
                }
                else if (MergedIndex < GunsLevel.Count)
                {
                    if (i == 0)
                    {
                        ReorderingStr += GunsLevel[MergedIndex++];
                    }
                    else
                    {
                        ReorderingStr += "_" + GunsLevel[MergedIndex++];
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        ReorderingStr += "0";
                    }
                    else
                    {
                        ReorderingStr += "_0";
                    }
                }
            }
            UserFileData.GetInstance().SetStringForKey("AlredyBuy", ReorderingStr);
            ShowAlReadyBuy();
            SaveNewGUnDate();
            IsAutomaticSynthesis = false;

            Messenger.Broadcast("StartOpenBox");
        });
    }

    /// <summary>
    /// Merges equal pairs in place. When two entries match and are not at the top level from
    /// LenthGun, one is removed, the other goes up by one, and the list is scanned again by
    /// recursion, so chains of merges resolve. Each merge adds one to the total and the per-day
    /// merge counters. Example: [1, 1, 2] becomes [2, 2] and then [3]. The same list object is
    /// returned.
    /// </summary>
    List<int> hecheng(List<int> Gunlevel)
    {
        for (int i = 0; i < Gunlevel.Count; i++)
        {
            for (int j = 0; j < Gunlevel.Count; j++)
            {
                if (i != j)
                {
                    if (Gunlevel[i] == Gunlevel[j] && Gunlevel[j] != DateManager.GetInstance.LenthGun())
                    {

                        UserFileData.GetInstance().SetIntForKey("TimesOfSynthesis",
                                           UserFileData.GetInstance().GetIntForKey("TimesOfSynthesis") + 1);
                        UserFileData.GetInstance().SetIntForKey("TimesOfSynthesis" + timeDay,
                                            UserFileData.GetInstance().GetIntForKey("TimesOfSynthesis" + timeDay) + 1);//活动统计

                        Gunlevel.RemoveAt(j);
                        Gunlevel[i] += 1;

                        // After the recursive call the list has no mergeable pairs left; the break
                        // leaves the inner loop, and the outer loop finds nothing more.
                        hecheng(Gunlevel);
                        break;
                    }
                }
            }
        }
        return Gunlevel;
    }

    void CloseNotGameUI()
    {
        UIManager.GetInstance().CloseUIForms("MainSynthesis");
        UIManager.GetInstance().CloseUIForms("SynthesisPanel");
    }

    /// <summary>
    /// Shows the icon and formatted price of the current offer; call it after CanBuyLevel and
    /// CoinNeed are set.
    /// </summary>
    void QuickShow()
    {
        string Path = DateManager.GetInstance.SomeGunsSomeDate(CanBuyLevel, (int)DateManager.TagOgGunDate.Icon);
        QuickPurchaseImg.sprite = FactoryManager.assetFactory.LoadSprite(Path);
        PriceOfQuickBuy.text = DateManager.GetInstance.ChangeCompany(CoinNeed,2);
    }

    /// <summary>
    /// Flips the flag on each Shopopenis broadcast, so it follows whether the shop has been opened
    /// an odd or even number of times.
    /// </summary>
    void IsOpenShopEeve()
    {
        if (IsOpenShop == true)
        {
            IsOpenShop = false;
        }
        else
        {
            IsOpenShop = true;
        }
    }

    /// <summary>
    /// Rolls the offered level from MaxBuy - MaxCanBuyLevel up to, but not including, MaxBuy -
    /// MinCanBuyLevel. Example: MaxBuy 10 with offsets 4 and 1 gives 6, 7 or 8. Results of 0 or
    /// less become 1, so a highest level of 0 gives an offer of level 1.
    /// </summary>
    int CanBuyGunNum(int MaxBuy)
    {
        int BuyNum = UnityEngine.Random.Range(MaxBuy - MaxCanBuyLevel, MaxBuy - MinCanBuyLevel);
        if (BuyNum <= 0)
        {
            BuyNum = 1;
        }
        return BuyNum;
    }
    /// <summary>
    /// Adds one to today's ad-view counter and one to the overall counter; the day key uses the
    /// suffix built in Start.
    /// </summary>
    public void SetWatchVideo()
    {
        UserFileData.GetInstance().SetIntForKey("WatchAd" + timeDay,
            UserFileData.GetInstance().GetIntForKey("WatchAd" + timeDay) + 1);
        UserFileData.GetInstance().SetIntForKey("WatchAd",
            UserFileData.GetInstance().GetIntForKey("WatchAd") + 1);
    }

    #region 悬赏
    /// <summary>
    /// Buttons that Start looks up and wires.
    /// </summary>
    private Button DiamondStore;
    private Button DailyTurntable;
    #endregion
}
