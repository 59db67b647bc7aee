/*
 * Runs a daily prize wheel. Awake parses the DailyTurntable CSV into DailyTurntableDate rows and
 * caches the widgets and button handlers, and Display labels each wheel slot from those rows in
 * list order. A draw starts either from the free button after a reward ad, which uses up one free
 * count, or from the diamond confirmation after the price is subtracted. Both paths call
 * StartTurn, which picks a row by weight, and Go sets a target angle for it. Update spins the
 * wheel toward that angle and calls Finish, which shows the reward panel and binds its claim
 * button; CountDown refreshes the reset timer every frame.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using GameFrameWork;
using System;
using CSVDemo;
/// <summary>
/// One wheel slot. RewardValue selects the reward kind handled in Finish (1 coins, 2 diamonds, 3
/// per-second income, 4 gun). RewardNum is read per kind as a step below MaxGunValue, a diamond
/// count or a multiplier, and probability is the slot's share of the draw.
/// </summary>
public class DailyTurntableDate
{
    public int id;
    public int RewardValue;
    public int RewardNum;
    public float probability;
    public string RewardName;
}
public class DailyTurntablePanelag : BaseUIForm
{
    private List<string[]> DailyTurntableList;
    private List<DailyTurntableDate> DailyTurntableDateList;
    private Button CloseBut;
    private Button FreePrizeDraw;
    private Button DiamondDraw;
    private Text TheNumberOfFree;
    private Text NumberResetTime;
    private GameObject TurntableBg;
    private GameObject TurnBg;
    private DailyTurntableDate currentWinDate;
    /// <summary>
    /// True while the wheel is spinning; Update rotates only while it is set, and both draw buttons
    /// ignore clicks meanwhile.
    /// </summary>
    private bool isGo = false;
    private float speed = 1;
    /// <summary>
    /// tempRotatorZ is the current wheel angle and targetRotatorZ the stop angle; both go negative
    /// during a spin because the wheel turns in the negative direction.
    /// </summary>
    private float tempRotatorZ = 0f;
    private float targetRotatorZ = 0f;
    /// <summary>
    /// Highest unlocked gun, read once in GetGam during Awake; gun and coin rewards count down from
    /// it.
    /// </summary>
    private int MaxGunValue=0;
    private GameObject IsSureBg;
    private Button Sure;
    private Button Cancel;
    private GameObject RewardBg;
    private Image GunImgGam;
    private Image RewardIcon;
    private Text RewardDatil;
    private Button GetRewrd;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        // Init must run before Display, which reads the parsed rows; GetGam fills in the widgets
        // and handlers.
        Init();
        GetGam();

    }
    /// <summary>
    /// GunLevel, GunSprites and GunName are shared by Display and Finish; the gun claim handler
    /// reads the GunLevel field at click time.
    /// </summary>
    int GunLevel;
    string GunSprites;
    string GunName;
    public override void Display()
    {
        base.Display();
        for (int i = 0; i < DailyTurntableDateList.Count; i++)
        {
            // Row i of the list labels the child Index(i+1), so the row order in the CSV fixes
            // which wheel slot each reward occupies.
            UnityEngineExtend.GetText(this.gameObject, "RotatorRoot/BG/Index" + (i + 1) + "/TextTitle").text = DailyTurntableDateList[i].RewardName;
            Image NowRewardIMg = UnityEngineExtend.GetImage(this.gameObject, "RotatorRoot/BG/Index" + (i + 1) + "/Image");
            if (DailyTurntableDateList[i].RewardValue == 1 || DailyTurntableDateList[i].RewardValue == 3)
            {
                NowRewardIMg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Dailytubiao1");
            }
            else if (DailyTurntableDateList[i].RewardValue == 2)
            {
                NowRewardIMg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Dailytubiao2");
            }
            else if (DailyTurntableDateList[i].RewardValue == 4)
            {
                // A gun reward is RewardNum steps below MaxGunValue, with 1 as the floor: with a
                // maximum of 10, RewardNum 3 gives gun 7 and RewardNum 12 gives gun 1.
                GunLevel = (MaxGunValue - DailyTurntableDateList[i].RewardNum) > 0 ? (MaxGunValue - DailyTurntableDateList[i].RewardNum) : 1;
                GunSprites = DateManager.GetInstance.SomeGunsSomeDate(GunLevel, (int)DateManager.TagOgGunDate.Icon);
                GunName= DateManager.GetInstance.SomeGunsSomeDate(GunLevel, (int)DateManager.TagOgGunDate.Name);
                NowRewardIMg.sprite = FactoryManager.assetFactory.LoadSprite(GunSprites);
            }
        }
        // The label shows the remaining free draws over the configured allowance.
        TheNumberOfFree.text = TextCsvDate.Getinstance().TextValue("80085") + ":(" + UserFileData.GetInstance().GetIntForKey("DailyTurnTableTimeNum") + "/" + ConfigXlsDate.Getinstan().ValueOfID("50061") + ")";
        IsSureBg.SetActive(false);
        RewardBg.SetActive(false);
        TurnBg.SetActive(true);
        // Setting the timer to 1 makes the next CountDown redraw the reset time at once.
        JiShi = 1;
    }
    /// <summary>
    /// Seconds accumulated by CountDown; it is never reset, so after the first second the timer
    /// text is redrawn every frame.
    /// </summary>
    private float JiShi;
    void Update()
    {
        CountDown();
        if (!isGo)
        {
            return;
        }
        // Speed is 1 while more than a full turn remains and then falls with the distance, so the
        // wheel turns at up to 800 degrees a second and slows over the last turn; with 180 degrees
        // left it moves at 400 degrees a second.
        float distance = Mathf.Abs(targetRotatorZ - tempRotatorZ);
        if (distance > 360)
        {
            speed = 1;
        }
        else
        {
            speed = distance / 360;
        }

        tempRotatorZ -= Time.deltaTime * speed * 800;
        TurntableBg.transform.localRotation = Quaternion.Euler(0, 0, tempRotatorZ);

        // Within one degree of the target the spin ends and Finish shows the prize.
        if (distance < 1)
        {
            isGo = false;
            Finish();
        }
    }

    void Finish()
    {
        int RewardValue = currentWinDate.RewardValue;
        string RewardNum = "";
        // Listeners from the previous prize are removed first, so one claim click pays only the
        // current reward.
        GetRewrd.onClick.RemoveAllListeners();
        RewardBg.SetActive(true);
        TurnBg.SetActive(false);
        GunImgGam.gameObject.SetActive(false);
        switch (RewardValue)
        {
            case 1://金币BUff
                // The coin prize is the price of the gun picked by the same formula as in Display,
                // added to the string balance CoinNumNow through StringArithmetic.
                int GunNum = (MaxGunValue- currentWinDate.RewardNum)>0? (MaxGunValue - currentWinDate.RewardNum):1;
                print(GunNum);
                RewardNum = "" + DateManager.GetInstance.GetPrice(GunNum);
                RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("baoxiangGet");
                RewardDatil.text = "x"+StringArithmetic.GetInstance().TransformationCoin(RewardNum,2);
                GetRewrd.onClick.AddListener(() =>
                {                  
                    UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(UserFileData.GetInstance().GetStringForKey("CoinNumNow"), RewardNum));
                    RewardBg.SetActive(false);
                    TurnBg.SetActive(true);
                    Messenger.Broadcast<string>("ShowTipEvent", "80089");
                });
                break;
            case 2://钻石Buff
                // The diamond prize adds RewardNum to DiamondsNumNow when claimed.
                RewardNum = "" + currentWinDate.RewardNum;
                RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("zhaunshibaoxiang");
                RewardDatil.text = "x"+RewardNum;
                GetRewrd.onClick.AddListener(() =>
                {
                    UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", StringArithmetic.GetInstance().AddString(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"), RewardNum));
                    RewardBg.SetActive(false);
                    TurnBg.SetActive(true);
                    Messenger.Broadcast<string>("ShowTipEvent", "80089");
                });
                break;
            case 3://每秒收益
                // The prize is the stored per-second income multiplied by RewardNum, paid into
                // CoinNumNow when claimed.
                string returnValue = UserFileData.GetInstance().GetStringForKey("ReturnPerSecond");
                RewardNum = StringArithmetic.GetInstance().multipy(returnValue,""+ currentWinDate.RewardNum);
                RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("baoxiangGet");
                RewardDatil.text = "x"+StringArithmetic.GetInstance().TransformationCoin(RewardNum, 2);
                GetRewrd.onClick.AddListener(() =>
                {
                    UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(UserFileData.GetInstance().GetStringForKey("CoinNumNow"), RewardNum));
                    RewardBg.SetActive(false);
                    TurnBg.SetActive(true);
                    Messenger.Broadcast<string>("ShowTipEvent", "80089");
                });
                break;
            case 4://枪支BUFF
                // The won row's gun, by the same formula as its slot in Display.
                GunLevel = (MaxGunValue - currentWinDate.RewardNum) > 0 ? (MaxGunValue - currentWinDate.RewardNum) : 1;
                GunSprites = DateManager.GetInstance.SomeGunsSomeDate(GunLevel, (int)DateManager.TagOgGunDate.Icon);
                GunName = DateManager.GetInstance.SomeGunsSomeDate(GunLevel, (int)DateManager.TagOgGunDate.Name);
                GunImgGam.gameObject.SetActive(true);
                RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("qiangBaoxiang");
                GunImgGam.sprite = FactoryManager.assetFactory.LoadSprite(GunSprites);
                RewardDatil.text = GunName?? "";
                GetRewrd.onClick.AddListener(() =>
                {                   
                    RewardBg.SetActive(false);
                    TurnBg.SetActive(true);                 
                    // When IsHaveNull reports true the gun is inserted and UpdateGunShow is
                    // broadcast; otherwise the player gets the gun's price in coins, with tip
                    // 80088 and a coin effect.
                    if (DateManager.GetInstance.IsHaveNull())
                    {
                        DateManager.GetInstance.insertList(GunLevel);
                        Messenger.Broadcast("UpdateGunShow");
                        Messenger.Broadcast<string>("ShowTipEvent", "80089");                          
                    }
                    else
                    {
                        Messenger.Broadcast<string>("ShowTipEvent", "80088");
                        string money = ""+DateManager.GetInstance.GetPrice(GunLevel);
                        FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                        UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(UserFileData.GetInstance().GetStringForKey("CoinNumNow"), money));                        
                    }                  
                });
                break;
        }
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    void CountDown()
    {       
        // Called every frame from Update before the spin check, so the timer keeps running while
        // the wheel is idle.
        JiShi += Time.deltaTime;
        if (JiShi>=1)
        {
            int h = TimeMag.GetInstance.GetHour();
            int min = TimeMag.GetInstance.getMinute();
            // The countdown runs to the next 5 o'clock, in whole seconds. For example, at 10:20:15
            // it shows 18:39:44.
            if (h<5)
            {
                NumberResetTime.text = "" + TextCsvDate.Getinstance().TextValue("80086")+":" + (4 - h) +":"+ (59-min) + ":" + (59 - TimeMag.GetInstance.getSecond());
            }
            else
            {
                NumberResetTime.text = "" + TextCsvDate.Getinstance().TextValue("80086") + ":" + (24 - h+4) + ":" + (59 - min) + ":" + (59 - TimeMag.GetInstance.getSecond());
            }
        }
    }
    private void StartTurn()
    {     
        // A weighted pick: probabilities are summed in list order, and the first row whose running
        // total reaches the roll wins. With weights 0.5, 0.3 and 0.2, a roll of 0.65 picks index
        // 1. If the weights sum to less than the roll, no row is picked and no spin starts.
        float roll = UnityEngine.Random.Range(0f, 1f);
        float tempNum = 0;
        for (int i = 0; i < DailyTurntableDateList.Count; i++)
        {
            DailyTurntableDate row = DailyTurntableDateList[i];
            tempNum += row.probability;
            if (roll <= tempNum)
            {
                currentWinDate = DailyTurntableDateList[i];
                Go(i);
                break;
            }
        }
    }

    private void Go(int index)
    {
        isGo = true;
        // The stop angle is five turns minus (index-1)*60 degrees minus a random 31 to 89,
        // negated. For index 2 and a random 45 this is -(1800-60-45) = -1695, and the spin always
        // starts from zero.
        targetRotatorZ = -1 * (360 * 5 - (index - 1) * 60 - UnityEngine.Random.Range(31,90));
        tempRotatorZ = 0;
        TurntableBg.transform.localRotation = Quaternion.Euler(0, 0, tempRotatorZ);
    }

    private void GetGam()
    {
        MaxGunValue = UserFileData.GetInstance().GetIntForKey("MaxGunNow");
        CloseBut = GameTool.GetTheChildComponent<Button>(gameObject, "CloseBut");
        FreePrizeDraw= GameTool.GetTheChildComponent<Button>(gameObject, "FreePrizeDraw");
        DiamondDraw = GameTool.GetTheChildComponent<Button>(gameObject, "DiamondDraw");
        // The diamond price per draw comes from config 50062; it is shown on the button and
        // charged in Sure.
        string priceOnce= ConfigXlsDate.Getinstan().ValueOfID("50062");
        DiamondDraw.GetComponentInChildren<Text>().text = priceOnce;
        TheNumberOfFree= GameTool.GetTheChildComponent<Text>(gameObject, "TheNumberOfFree");
        NumberResetTime= GameTool.GetTheChildComponent<Text>(gameObject, "NumberResetTime");
        TurntableBg = UnityEngineExtend.GetGameObject(GameTool.GetTheChildComponent<RectTransform>(gameObject, "RotatorRoot").gameObject, "BG");
        CloseBut.onClick.AddListener(() =>
        {
            UIManager.GetInstance().CloseUIForms("DailyTurntablePanel");
        });
        //收回确认界面
        IsSureBg = GameTool.GetTheChildComponent<Image>(gameObject, "IsSureBg").gameObject;
        Sure = GameTool.GetTheChildComponent<Button>(IsSureBg, "Sure");
        Cancel= GameTool.GetTheChildComponent<Button>(IsSureBg, "Cancel");
        RewardBg= GameTool.GetTheChildComponent<Image>(gameObject, "RewardBg").gameObject;
        RewardIcon= GameTool.GetTheChildComponent<Image>(RewardBg, "Icon");
        GunImgGam= GameTool.GetTheChildComponent<Image>(RewardIcon.gameObject, "GunImg");
        RewardDatil= GameTool.GetTheChildComponent<Text>(RewardBg, "RewardDatil");
        GetRewrd= GameTool.GetTheChildComponent<Button>(RewardBg, "GetRewward");
        TurnBg= GameTool.GetTheChildComponent<Image>(gameObject, "TurnBg").gameObject;
        IsSureBg.SetActive(false);
        Cancel.onClick.AddListener(()=> { IsSureBg.SetActive(false); });
        Sure.onClick.AddListener(() =>
        {
            //比较
            string DiamondNumNow = UserFileData.GetInstance().GetStringForKey("DiamondsNumNow");
            string NumNow;
            // When SubtractionString returns true, NumNow is stored as the new diamond balance
            // before the spin starts; otherwise tip 80081 is shown and nothing is charged.
            if (StringArithmetic.GetInstance().SubtractionString(priceOnce, DiamondNumNow, out NumNow))
            {
                IsSureBg.SetActive(false);
                //修改数值
                UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", NumNow);
                StartTurn();
            }
            else
            {

                Messenger.Broadcast<string>("ShowTipEvent", "80081");
            }
        });
        FreePrizeDraw.onClick.AddListener(() => {
            int NumOfFee= UserFileData.GetInstance().GetIntForKey("DailyTurnTableTimeNum");
            // A free draw needs a remaining count and no spin in progress. The count is spent only
            // in the ad callback, which also sends WatchVideoThisDay.
            if (NumOfFee<=0)
            {
                Messenger.Broadcast<string>("ShowTipEvent", "80080");
                return;
            }
            if (isGo) { return; }
            ADSSdkManager.Instance.ShowRewardAd(() =>
            {
                Messenger.Broadcast("WatchVideoThisDay");
                // The decrement uses the count read at click time, not a fresh read.
                UserFileData.GetInstance().SetIntForKey("DailyTurnTableTimeNum", NumOfFee - 1);
                TheNumberOfFree.text= TextCsvDate.Getinstance().TextValue("80085") + ":(" + UserFileData.GetInstance().GetIntForKey("DailyTurnTableTimeNum") + "/"+ ConfigXlsDate.Getinstan().ValueOfID("50061") +")";
                StartTurn();
            });       
        });
        // The diamond button only opens the confirmation; payment happens in Sure.
        DiamondDraw.onClick.AddListener(() => { if (isGo) { return; }  IsSureBg.SetActive(true);});
    }
    private void Init()
    {
        List<string[]> TempList;
        TempList = SaveRead.ReadCSV("DailyTurntable");
        DailyTurntableList = new List<string[]>();
        DailyTurntableDateList = new List<DailyTurntableDate>();
        int outValue;
        foreach (string[] item in TempList)
        {
            // Only rows whose first column parses as an integer are kept, which drops header rows.
            if (int.TryParse(item[0], out outValue) == true)
            {
                DailyTurntableList.Add(item);
            }
        }
        for (int i = 0; i < DailyTurntableList.Count; i++)
        {
            string[] value = DailyTurntableList[i];
            // Columns are id, reward kind, reward number, probability and name; the probability is
            // parsed with the invariant culture, so it expects a dot as the decimal separator.
            DailyTurntableDateList.Add(new DailyTurntableDate() { id = int.Parse(value[0]), RewardValue = int.Parse(value[1]),RewardNum=int.Parse(value[2]),probability = float.Parse(value[3], System.Globalization.CultureInfo.InvariantCulture),RewardName=value[4] });
        }
    }
}
