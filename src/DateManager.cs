/*
 * Serves as the persistent game-data singleton. It loads the gun table from the "gundate" CSV,
 * answers per-level lookups and prices, edits the player's slot list and shortens large numbers
 * with unit suffixes. GetInstance finds the scene object and runs Init once, which fills GunDate
 * and the suffix table. Awake separately reads the random-upgrade chance and step from config.
 * Slots live in UserFileData under "AlredyBuy" as an underscore-joined string in which "0" marks
 * an empty slot, and the slot helpers all split that same string.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFrameWork;
using System;

public class DateManager : MonoBehaviour
{

    public enum TagOgGunDate
    {
        ID=0,
        Level=1,//等级
        Name=2,
        Coin=3,//购买金额
        Diamonds=4,//消耗砖石
        Speed=5,//每秒移动距离 
        AttackNum=6,//弹药槽
        AmmunitionQuantity=7,//弹量
        SupplementaryTime=8,//装弹时间
        IsCanPenetration=9,//是否能穿透
        Penetration=10,//穿透数量
        SpeedOfCoin=11,//每次获得的金额
        RefreshTime=12,//基本收益获得时间
        RefreshLevel=13,//枪支部件刷新
        BagCapacity=14,//背包容量
        MaxTimeOffLine=15,//离线时间
        QuickBuyLevel=16,//快速购买等级
        AttackDistance=17,//攻击距离  
        PriceGrowthCoefficient=18,//成长系数
        Model=19,//3d模型名称
        Icon=20,//2d图片
        Recoilforce=21,//后座力
        VibrationCoefficient=22,//震动系数
        GunType=23,//枪支类型(短，长)
        MinHorizontal=24,
        MaxHorizontal=25,
        AudioShoot=26,
        AudioShellCase=27,
        AudioBombChanging=28,
        Animation=29,
        RangeAttenuation = 30,
        AttackRangeScaling = 31,
    }

    public string tiittle_;
    bool isEndLess;
    float timedeti = 0;
    string[] UnitOfMeasurement;
    List<string[]> GunDate;
    protected static DateManager M_Instance;
    /// <summary>
    /// Looks up the scene object only while nothing is cached and calls Init on that first lookup,
    /// so a DateManager must already be in a loaded scene before the first access.
    /// </summary>
    public static DateManager GetInstance
    {
        get
        {
            if (M_Instance == null)
            {
                M_Instance = FindObjectOfType(typeof(DateManager)) as DateManager;
                M_Instance.Init();
            }
            return M_Instance;
        }
    }

    /// <summary>
    /// Rolls for a merge that skips levels. Random.Range(0, 100) gives 0 to 99, and the roll passes
    /// when it is at most RandomCompositeProbability, so a value of 30 passes on 31 of 100 rolls.
    /// AfterNum must not exceed the saved "MaxGunNow" level, and LevelNum must sit at least a
    /// config margin below it. Example: LevelNum 5 with RandomCompositeUpgrade 1 gives AfterNum 7.
    /// Otherwise the plain SetLevelAdd path runs, followed by action.
    /// </summary>
    public void IsRandomUpGrade(int LevelNum, EachSynthesis DragScripts, Action action)
    {

        int GailyPrice = UnityEngine.Random.Range(0, 100);

        int AfterNum = LevelNum + RandomCompositeUpgrade + 1;

        
        int lev = UserFileData.GetInstance().GetIntForKey("MaxGunNow");
        if (GailyPrice <= RandomCompositeProbability && AfterNum <= lev && LevelNum <= lev - int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50068")))
        {
            //枪支随机合成升级
            UIManager.GetInstance().ShowUIForms("RandomUpgrade", "uilayer_1");
            // The panel is told both the plain result LevelNum + 1 and the upgraded level. It then
            // gets two callbacks: the first applies AfterNum, and the second falls back to
            // SetLevelAdd. In this branch, action runs only when the panel invokes one of them.
            Messenger.Broadcast<int, int>("RandomUpdrage", LevelNum + 1, AfterNum);
            Messenger.Broadcast<Action, Action>("RandomUpdrageParameter", () => {
                DragScripts.InitializationLevel(AfterNum, false);
                action(); }, () =>
            {
                DragScripts.SetLevelAdd();
                    action();
            
            
                 }); ;
            
        }
        else
        {
            
            DragScripts.SetLevelAdd();
            action();
        }

    }




    private int RandomCompositeProbability;
    private int RandomCompositeUpgrade;
    public enum TagDateInDate
    {
        ID = 0,
        R,
        G,
        B,
        A,
        Effect =5,
        Effect_Tagrt =6,
        Effect_ParticleSizeY =7,
        Effect_BomEffectMosel =8,
        Effect_BomEffFey =9,
        Effect_BomUpSpeed =10,
        Effect_BomUpRotate =11,
        Effect_BomRotat =12,
        Effect_DowmScale =13,
        Effect_DiseapperTime =14,
    }

    private void Awake()
    {
        var log = ApplicationLog.Instacne;
        ADSSdkManager.Instance.LoadRewardAd();
        FullScreenAdShow.Instance.LoadFullAd();
        // The config holds a fraction, so multiplying by 100 and truncating to int makes a
        // percent, e.g. 0.25 becomes 25.
        RandomCompositeProbability = (int)(float.Parse(ConfigXlsDate.Getinstan().ValueOfID("50064"))* 100) ;
        RandomCompositeUpgrade = int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50066"));
    }
    /// <summary>
    /// Keeps only rows whose first cell parses as an integer, which drops header rows so that
    /// GunDate[0] is level 1.
    /// </summary>
    void Init()
    {
        List<string[]> GunRows = CSVDemo.SaveRead.ReadCSV("gundate");
        GunDate = new List<string[]>();
        foreach (var item in GunRows)
        {
            if (int.TryParse(item[0],out int IDto))
            {
                GunDate.Add(item);
            }
        }

         // Suffix for each group of three digits: index n stands for 1000 to the power n.
         UnitOfMeasurement =new string[] 
         { 
             "",
             "K",
             "M",
             "B",
             "T",
             "aa",
             "bb",
             "cc",
             "dd",
             "ee",
             "ff",
             "gg",
             "hh",
             "ii",
             "jj",
             "kk",
             "ll",
             "mm",
             "nn",
             "oo",
             "pp",
         };
    }


    /// <summary>
    /// Level 0 means no gun and yields null. Any other level reads row level − 1, and a level past
    /// the table makes the List indexer throw.
    /// </summary>
    public string[] GetDateOfGun(int LevelOfGun)
    {
        if (LevelOfGun == 0) return null;
        return GunDate[LevelOfGun - 1];
    }
    public string SomeGunsSomeDate(int LevelOfGun, int NumOfThisGuns)
    {
        string re = "0";
        string[] GunValue = GetDateOfGun(LevelOfGun);
        if (GunValue != null)
        {
            re = GunValue[NumOfThisGuns];
        }


        return re;
    }

    public int MaxLevelOfGun()
    {
        return GunDate.Count - 2;
    }
    public int LenthGun()
    {
        return GunDate.Count - 1;
    }
    /// <summary>
    /// 获得最高均枪的数据
    /// </summary>
    /// <returns></returns>
    public string[] MaxGunsDate()
    {
        // Reads the last table row and returns four cells in the order AttackNum, Speed,
        // AmmunitionQuantity, AttackDistance.
        string[] vs = new string[4];
        string[] Values = GunDate[GunDate.Count - 1];

        vs[0] =Values[(int)TagOgGunDate.AttackNum];
        vs[1] = Values[(int)TagOgGunDate.Speed];
        vs[2] = Values[(int)TagOgGunDate.AmmunitionQuantity];
        vs[3]= Values[(int)TagOgGunDate.AttackDistance];
        return vs;

    }


    void Start()
    {
        
        DontDestroyOnLoad(gameObject);
        
    }

    /// <summary>
    /// Starts from the level's Coin cell. Once per purchase recorded under "NumOfGunBuy_" plus the
    /// level, it multiplies by PriceGrowthCoefficient and adds 1, then rounds to a whole number
    /// through the "f0" format. Example: base 100, coefficient 1.1 and two purchases give 111, then
    /// 123.1, returned as 123.
    /// </summary>
    public decimal GetPrice(int level)
    {
        decimal Price = decimal.Parse (SomeGunsSomeDate(level, (int)TagOgGunDate.Coin));
        float PriceGrow = float.Parse(SomeGunsSomeDate(level, (int)TagOgGunDate.PriceGrowthCoefficient), System.Globalization.CultureInfo.InvariantCulture);

        for (int i = 0; i < UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + level); i++)
        {
            Price = Price * (decimal)PriceGrow + 1;
        }
        Price.ToString();
        Price = decimal.Parse(Price.ToString("f0"));
        return Price;
    }

    public bool IsHaveNull()
    {
        bool returnbool = false;
        foreach (var item in UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_'))
        {
            if (item == "0")
            {
                returnbool = true;
                break;
            }
            
        }
        return returnbool;
    }
    /// <summary>
    /// 返回玩家槽位里面几个空的
    /// </summary>
    /// <returns></returns>
    public int CountOdNull()
    {

        int num = 0;
        foreach (var item in UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_'))
        {
            if (item == "0") num++;
        }
        return num;
    }

    /// <summary>
    /// Slot values above 10000 count as a box rather than a gun level. Every slot must parse as an
    /// int, or int.Parse throws.
    /// </summary>
    public bool isHaveBox()
    {
        bool re = false;
        foreach (var item in UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_'))
        {
            if (int.Parse(item) > 10000)
            {
                re = true;
                break;
            }
        }
        return re;
    }



    /// <summary>
    /// Puts the level into the first "0" slot and saves the list joined with "_". With no empty
    /// slot, the string is saved unchanged. Example: "3_0_0" with level 5 becomes "3_5_0".
    /// </summary>
    public void insertList(int level)
    {
        string insert = "";
        string[] PlayerBuy = UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');

        //存储数据，向玩家记录之中插入数据
        for (int i = 0; i < PlayerBuy.Length; i++)
        {
            if (PlayerBuy[i] == "0")
            {
                PlayerBuy[i] = level.ToString();
                break;
            }
        }

        for (int i = 0; i < PlayerBuy.Length; i++)
        {
            if (i > 0)
            {
                insert += "_";
            }
            insert +=  PlayerBuy[i];
        }
        UserFileData.GetInstance().SetStringForKey("AlredyBuy", insert);

    }


    /// <summary>
    /// Works on the digits as text. Each pass drops the last three characters and counts one group;
    /// then up to digit of the dropped characters follow a dot, cut off rather than rounded, before
    /// the suffix. Example: 1234567 leaves "1" after two passes, the dropped "234567" gives "23",
    /// and the result is "1.23M". Three characters or fewer come back unchanged.
    /// </summary>
    public string ChangeCompany(decimal num, int digit = 2)
    {
        string valueInsert = num.ToString();
        valueInsert=valueInsert.Trim();
        // 位数
        int digitofNum = 0;
        // 位数在三位以内的时候
        int PlaceValue = valueInsert.Length;
        string DecmallPlace = valueInsert;
        //大于这个数  那么需要继续除1000；
        while (PlaceValue > 3)
        {
            
            valueInsert = valueInsert.Remove(PlaceValue - 3);
            digitofNum++;
            
            PlaceValue = valueInsert.Length;
        }

        if (digitofNum != 0)
        {
            string dacimalValue = DecmallPlace.Substring(valueInsert.Length);
            if (dacimalValue.Length > digit)
            {
                dacimalValue = dacimalValue.Remove(digit);
            }
            valueInsert = valueInsert + "." + dacimalValue + UnitOfMeasurement[digitofNum];
        }
        return valueInsert;
    }

    /// <summary>
    /// Divides by 1000 until below 1000, using the count as the suffix index, and shows digit
    /// decimals only when a fraction remains. Example: 1500 becomes 1.5 with count 1 and prints
    /// "1.50K"; 999 prints "999".
    /// </summary>
    public string DiamondsNum(decimal num, int digit=2)
    {
        
        string value = null;
        int count = 0;
        //大于这个数  那么需要继续除1000；
        while (num >= 1000m)
        {
            num = num / 1000m;
            count++;

        }
        if ((int)(num) < num)
        {
            value = num.ToString("f" + digit);
        }
        else
        {
            value =num.ToString();
        }

        value = value + UnitOfMeasurement[count];
        return value;
    }
    /// <summary>
    /// Adds the amount to the int counters "NewDiamonds" and "GetDiamondsCumulatively" and to the
    /// decimal balance kept as text in "DiamondsNumNow". The text must parse as an int too, so a
    /// value like "2.5" throws before anything is saved.
    /// </summary>
    public void SetDiamonds(string num)
    {
        decimal value = decimal.Parse(num);

        UserFileData.GetInstance().SetIntForKey("NewDiamonds", (UserFileData.GetInstance().GetIntForKey("NewDiamonds")+ int.Parse(num)));
        UserFileData.GetInstance().SetIntForKey("GetDiamondsCumulatively", UserFileData.GetInstance().GetIntForKey("GetDiamondsCumulatively")+int.Parse(num));
        UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")) + value).ToString());
      
    }
    public void SetIsEndLess(bool Isnot)
    {
        isEndLess = Isnot;
    }
    public bool GetIsEndless()
    {
        return isEndLess;
    }

    public decimal integer(decimal num)
    {
        return decimal.Parse(num.ToString("f0"));
    }
    [ContextMenu("openUserPath")]
    void openUserPath()
    {
        Application.OpenURL(Application.persistentDataPath);
    }
    [ContextMenu("cleanUpUserData")]
    void cleanUpUserData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
