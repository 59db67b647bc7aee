/*
 * One day cell of a daily check-in grid. Setting Index reads that day's reward type and amount
 * from CheckinDate and shows gold, diamonds or a weapon. Setting IsAlreadCheckIn either shows the
 * claimed look or, when true, lights CanSign if the stored "lastCheckIn" time is on an earlier
 * calendar day. A click goes through CheckInBridge, which pays at once when mCheckFactor is "1"
 * and otherwise inside a rewarded-ad callback. CheckIN pays the reward times mCheckFactor, and
 * FinishClick records the count and the time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
//每日签到  的 首饰
public class CheckinItem : MonoBehaviour
{
    /// <summary>
    /// Day number. It is used both in the day label and as the CheckinDate row key.
    /// </summary>
    private int index;
    private Button CheckinBut;
  
    /// <summary>
    /// True means the cell can still be claimed. CheckInEvent pays only while it is true, and
    /// FinishClick sets it to false.
    /// </summary>
    private bool isAlreadSignin;//是否已经签到
    /// <summary>
    /// type and value are filled by SetImg, so Index must be set before any click. CheckIN switches
    /// on type "1" to "4" and parses value as an amount or a weapon level.
    /// </summary>
    private String type;
    private string value;
    private Text DayText;//天数
    private Text AlredyGetText;
    private Image GunIconThis;
    private Image CurrencyThis;
    private Text NumText;
    private GameObject NotSignGam;
    private GameObject AlredySignGam;
    private GameObject CanSign;
    /// <summary>
    /// Reward multiplier kept as text. "1" pays directly, and any other value goes through an ad
    /// first. CheckIN parses it as decimal or int, so it must stay numeric.
    /// </summary>
    string mCheckFactor = "1";
    /// <summary>
    /// Pieces of text entry 80047 split on '*'. SetImg reads pieces 0 and 1, so the text needs at
    /// least one '*' or indexing throws.
    /// </summary>
    private string[] tittle;
    void Awake()
    {
         CheckinBut = transform.GetComponent<Button>();
        // The click listener is added once here, on the Button of this same object.
        CheckinBut.onClick.AddListener(CheckInBridge);
        GunIconThis = GameTool.GetTheChildComponent<Image>(this.gameObject, "GunImageIcon");
        CurrencyThis = GameTool.GetTheChildComponent<Image>(this.gameObject, "CurrencyImageIcon");
        NumText= GameTool.GetTheChildComponent<Text>(this.gameObject, "Num");
        NotSignGam = GameTool.GetTheChildComponent<RectTransform>(this.gameObject, "BG").gameObject;
        AlredySignGam = GameTool.GetTheChildComponent<RectTransform>(this.gameObject, "AlredyGet").gameObject;
        CanSign = GameTool.GetTheChildComponent<RectTransform>(this.gameObject, "CanSign").gameObject;
        AlredyGetText = GameTool.GetTheChildComponent<Text>(AlredySignGam, "Text");
        DayText= GameTool.GetTheChildComponent<Text>(this.gameObject, "Day");
        // CanSign starts hidden. Only the IsAlreadCheckIn setter turns it on.
        CanSign.SetActive(false);
        tittle = TextCsvDate.Getinstance().TextValue("80047").Split('*');
        // Until a "CheckInEvent" message arrives, mCheckFactor keeps its initial "1".
        GameFrameWork.Messenger.AddListener("CheckInEvent", ToggleFire);

    }

void ToggleFire()
    {
        // Any stored value other than 1, including a missing key read as 0, gives the single
        // factor.
        if (GameFrameWork.UserFileData.GetInstance().GetIntForKey("DoubleCheckIn") == 1)
        {
            mCheckFactor = "2";
        }
        else
        {
            mCheckFactor = "1";
        }
    }

    public int Index
    {
        get
        {

            return index;
        }

        set
        {
            index = value;
            // The setter redraws immediately, so set Index only after Awake has found the child
            // components.
            SetImg();
        }
    }
    void SetImg()
    {
        // The index goes between the two pieces: pieces ["A","B"] with index 3 give "A3B".
        DayText.text= tittle[0] + index + tittle[1];
        AlredyGetText.text = TextCsvDate.Getinstance().TextValue("80051");
        //这里要做一个资源的 差异 比如 这个 是 钻石 就用钻石的资源 是金钱 用金钱的资源
        type = CheckinDate.Getinstan().GetValueOfDate(Index,CheckinDate.HorizontalDate.type);
        value = CheckinDate.Getinstan().GetValueOfDate(Index, CheckinDate.HorizontalDate.value);
        // "1" is gold, "2" is diamonds, "3" is a weapon relative to the highest owned level, and
        // "4" is a fixed weapon level. Any other type leaves the images as they were.
        switch (type)
        {
            case "1":
                CurrencyThis.sprite = FactoryManager.assetFactory.LoadTaskSprite("Gold");
                GunIconThis.gameObject.SetActive(false);
                NumText.gameObject.SetActive(true);
                // value is parsed as decimal, so a non-numeric table entry throws FormatException
                // here.
                NumText.text ="X"+ DateManager.GetInstance.ChangeCompany(decimal.Parse(value),2);
                break;
            case "2":
                GunIconThis.gameObject.SetActive(false);
                CurrencyThis.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
                NumText.gameObject.SetActive(true);
                NumText.text ="X"+ DateManager.GetInstance.DiamondsNum(decimal.Parse(value),2);
                break;
            case "3":
                CurrencyThis.gameObject.SetActive(false);
                // Offset below the highest weapon: MaxGunNow 2 and value 5 give -3, which the next
                // line raises to 1.
                int GunLevel = GameFrameWork.UserFileData.GetInstance().GetIntForKey("MaxGunNow") - int.Parse(value);
                GunLevel = GunLevel > 0 ? GunLevel : 1;
                // The Icon column gives the sprite name and the Name column gives the text. Case 3
                // shows the name, while case 4 sets it but keeps NumText hidden.
                string SpeStrName = DateManager.GetInstance.SomeGunsSomeDate(GunLevel, (int)DateManager.TagOgGunDate.Icon);
                GunIconThis.sprite = FactoryManager.assetFactory.LoadSprite(SpeStrName);
                NumText.gameObject.SetActive(true);
                NumText.text = DateManager.GetInstance.SomeGunsSomeDate(GunLevel,(int)DateManager.TagOgGunDate.Name);
                break;
            case "4":
                CurrencyThis.gameObject.SetActive(false);
                string GunName = DateManager.GetInstance.SomeGunsSomeDate(int.Parse(value), (int)DateManager.TagOgGunDate.Icon);
                GunIconThis.sprite=FactoryManager.assetFactory.LoadSprite(GunName);
                NumText.gameObject.SetActive(false);
                NumText.text = DateManager.GetInstance.SomeGunsSomeDate(int.Parse(value), (int)DateManager.TagOgGunDate.Name);
                break;

    }
}
    
    /// <summary>
    /// Reading the property also resets the cell to the unsigned look before returning the flag.
    /// </summary>
    public bool IsAlreadCheckIn
    {
        get
        {
            NotSignGam.SetActive(true);
            AlredySignGam.SetActive(false);
            return isAlreadSignin;
        }
        set
        {
            isAlreadSignin = value;
            // False switches to the claimed look. True leaves those two objects alone and only
            // decides CanSign.
            if (!isAlreadSignin)
            {
               
                if (!CheckinBut)
                {
                    CheckinBut = transform.GetComponent<Button>();
                }
                NotSignGam.SetActive(false);
                AlredySignGam.SetActive(true);
            }
            else
            {
                string LastCheckIn = GameFrameWork.UserFileData.GetInstance().GetStringForKey("lastCheckIn");
                // An empty stored time means no check-in yet, so CanSign is shown. Otherwise it is
                // shown only when the stored day differs from today.
                if (LastCheckIn != "")
                {
                    // The stored time is parsed as a long count of seconds, so non-numeric text
                    // throws.
                    long LastCheckInL = long.Parse(LastCheckIn);
                    long NowTimeL = TimeMag.GetInstance.getUtcNow();
                    if (!isoneDay(LastCheckInL, NowTimeL))
                        CanSign.SetActive(true);
                    else
                        CanSign.SetActive(false);
                }
                else
                    CanSign.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 条件判断
    /// </summary>
    void CheckInBridge()
    {
        // Exact string compare: only "1" skips the ad. With "2", paying depends on ShowRewardAd
        // invoking the callback.
        if (mCheckFactor == "1")
        {
            CheckInEvent();
            return;
        }
        ADSSdkManager.Instance.ShowRewardAd(() => { CheckInEvent(); });
    }
    void CheckInEvent()
    {
        // Pays only when isAlreadSignin is true and either no time is stored or the stored time is
        // on another day. A second click on the same day does nothing.
        string LastCheckIn = GameFrameWork.UserFileData.GetInstance().GetStringForKey("lastCheckIn");
        if (LastCheckIn != "")
        {
            long LastCheckInL = long.Parse(LastCheckIn);
            long NowStrTimeL = TimeMag.GetInstance.getUtcNow();
            if (!isoneDay(LastCheckInL, NowStrTimeL)&&isAlreadSignin)
            {
                //获取时间 和存储时间 ->享元模式获得 签到-》每月签到更新  游戏每打开一次都更新一次
                //ischelckIn ->存储 时间差 
                CheckIN();
            }
        }
        else if (isAlreadSignin)
        {
            CheckIN();
        }
    }


    /// <summary>
    /// Compares year, month and day after conversion. For example, 86399 and 86400 become
    /// 1970-01-01 23:59:59 and 1970-01-02 00:00:00, which are different days, so the result is
    /// false.
    /// </summary>
    bool isoneDay(long lastday, long nowDay)
    {
        DateTime lastday1 = UtcToDate(lastday);
        DateTime nowDay1 = UtcToDate(nowDay);

        if (lastday1.Year == nowDay1.Year &&
            lastday1.Month == nowDay1.Month &&
            lastday1.Day == nowDay1.Day)
        {
            //在同一天
            return true;
        }
        else
        {
            //不在同一天
            return false;
        }
    }
    DateTime UtcToDate(long Utctime)
    {
        // Seconds are added to 1970-01-01 with no local offset, so day boundaries fall at midnight
        // of that count.
        DateTime DTstart = new DateTime(1970, 1, 1, 0, 0, 0);
        return DTstart.AddSeconds(Utctime);//Date 时间
    }

    /// <summary>
    /// Relies on type and value set by SetImg and on mCheckFactor at the time of the click.
    /// </summary>
    private void CheckIN()
    {
        GameObject TU=null;
        switch (type)
        {
            case "1":
                TU = FactoryManager.assetFactory.EffectGet("Effect_jinbi");
          
                // Coins are kept as a decimal string, and the new value is old + factor × value.
                // Old "100", factor "2" and value "50" give "200".
                GameFrameWork.UserFileData.GetInstance().SetStringForKey("CoinNumNow", 
                    (decimal.Parse(GameFrameWork.UserFileData.GetInstance().GetStringForKey("CoinNumNow"))+decimal.Parse(mCheckFactor)*decimal.Parse(value))+"");
                GameFrameWork.Messenger.Broadcast("ChangeCoin");
                SoundManager.Instance.PlayAudioOnce(120057, null, 1, false);
                FinishClick();
                break;
            case "2":
                TU= FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                // Integer product, for example value 30 and factor 2 give 60, passed to
                // SetDiamonds as text.
                int diamondsValue = int.Parse(value) * int.Parse(mCheckFactor);
                DateManager.GetInstance.SetDiamonds(diamondsValue.ToString());
                GameFrameWork.Messenger.Broadcast("ChangeDiamonds");
                SoundManager.Instance.PlayAudioOnce(120067, null, 1, false);
                FinishClick();
                break;
            case "3":
                // The weapon shown: max 10 and value 3 gives weapon 7, with a minimum of 1. The
                // factor gives that many of it.
                int waringIndex = GameFrameWork.UserFileData.GetInstance().GetIntForKey("MaxGunNow") - int.Parse(value);
                if (waringIndex<=0)
                {waringIndex = 1; }
                // Each weapon needs an empty slot. Without them a tip is shown and FinishClick is
                // skipped, so the check-in is not recorded.
                if (DateManager.GetInstance.CountOdNull() >= int.Parse(mCheckFactor))
                {
                    
                    for (int i = 0; i < int.Parse(mCheckFactor); i++) DateManager.GetInstance.insertList(waringIndex);
                    FinishClick();
                }
                else
                {
                    GameFrameWork.UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                    TipMag.Instance.ShowText( TextCsvDate.Getinstance().TextValue("80013"));
                }
                break;
            case "4":
                // With too few empty slots this branch does nothing and shows no tip.
                if (DateManager.GetInstance.CountOdNull() >= int.Parse(mCheckFactor))
                {
                    // Adds the fixed level value once per factor unit.
                    for (int i = 0; i < int.Parse(mCheckFactor); i++) DateManager.GetInstance.insertList(int.Parse(value));
                    FinishClick();
                }
                break;
               
        }
        // Effects are fetched only for coins and diamonds, and are placed at the world origin.
        if (TU)
        {
            TU.transform.position = new Vector3(0, 0, 0);
        }
        // CanSign is hidden after every CheckIN call, including the weapon cases that pay nothing.
        CanSign.SetActive(false);
    }

    void FinishClick()
    {
        // The item is switched to its signed-in look only once a reward is paid.
        IsAlreadCheckIn = false;
        // Checknum counts successful check-ins. Storing the current time as lastCheckIn makes
        // CheckInEvent refuse another claim on the same day.
        GameFrameWork.UserFileData.GetInstance().SetIntForKey("Checknum", GameFrameWork.UserFileData.GetInstance().GetIntForKey("Checknum") + 1);
        GameFrameWork.UserFileData.GetInstance().SetStringForKey("lastCheckIn", TimeMag.GetInstance.getUtcNow() + "");
    }
}
