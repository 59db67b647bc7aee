/*
 * Keeps a server-based UTC time in seconds for timers, offline earnings and daily resets. Awake,
 * and each tick of about one second in Update, start OnlineTime. OnlineTime fetches server time in
 * milliseconds, stores it as UtcTime, splits it into local date parts and runs the daily and
 * first-launch bookkeeping. On focus loss or quit, UtcTime is saved under LASTGETEARNINGSPERUTC,
 * or "-1" if the last fetch failed. offlinetimer later compares that value with UtcTime to decide
 * whether to open the offline reward panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using GameFrameWork;
using UnityEngine.Networking;
public class TimeMag : MonoBehaviour
{
    public long UtcTime;
    private int Year,Month,Day,Hour,Minute,SecondNow;
    public const string LASTGETEARNINGSPERUTC = "LastGetEarningsPer";
    long minProfitTime = 10;
    float RevenueInterval = 1;//收益时间间隔
    public string allearnnum = "";//离线奖励

    protected static TimeMag M_Instance;
    public static TimeMag GetInstance
    {
        get
        {
            if (M_Instance == null)
            {
                M_Instance = FindObjectOfType(typeof(TimeMag)) as TimeMag;
            }
            return M_Instance;
        }
    }


    //获取参考时间
    void Awake()
    {
        minProfitTime = 1;

        StartCoroutine(OnlineTime());
    }
    float timeAlready = 0;
    private void Update()
    {
        timeAlready += Time.deltaTime;
        // Each tick of about one second ends the diamond store buff once its time is up,
        // broadcasts one earnings tick and starts a new server-time request. Requests can overlap
        // if one takes longer than a second.
        if (timeAlready >= RevenueInterval)
        {
            timeAlready = 0;
            JudgeDiamondBuff();
            Messenger.Broadcast("EarningsPerSecond");
            StartCoroutine(OnlineTime());
        }
    }
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            return;
        }
        if (isOnlineUtcOk)
        {
            PlayerPrefs.SetString(LASTGETEARNINGSPERUTC, UtcTime.ToString());
        }
        else
        {
            PlayerPrefs.SetString(LASTGETEARNINGSPERUTC, "-1");
        }

        isGetOfflineReward = false;

    }
    private void OnApplicationQuit()
    {
        if (isOnlineUtcOk)
        {
            PlayerPrefs.SetString(LASTGETEARNINGSPERUTC, UtcTime.ToString());
        }
        else
        {
            PlayerPrefs.SetString(LASTGETEARNINGSPERUTC, "-1");
        }

        isGetOfflineReward = false;

    }

    /// <summary>
    /// Whether the most recent fetch produced a time; it decides between saving UtcTime and "-1".
    /// </summary>
    bool isOnlineUtcOk = false;
	/// <summary>
	/// Set once the offline panel has been shown, or on the very first launch, and cleared on focus
	/// loss or quit, so offlinetimer succeeds at most once in between.
	/// </summary>
	bool isGetOfflineReward = false;

    IEnumerator OnlineTime()
    {
        WWW www = new WWW("http://api.pinduoduo.com/api/server/_stm");
        yield return www;

        // Takes the text after the first ':' up to the last '}', so a body of the form {"key":N}
        // yields N. An empty response leaves isOnlineUtcOk false.
        int index = www.text.IndexOf(":");
        string time = www.text;
        if (index != -1)
        {
            time = time.Substring(index + 1);
            index = time.LastIndexOf("}");
            if (index != -1)
            {
                time = time.Remove(index);
            }
        }

        if (time.Length > 0)
        {
            UtcTime = System.Convert.ToInt64(time) / 1000;

            // The epoch is shifted into the device's time zone, so the date fields hold local
            // time.
            System.DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            System.DateTime dt = dtStart.AddSeconds(UtcTime);

            Year = dt.Year;
            Month = dt.Month;
            Day = dt.Day;
            Hour = dt.Hour;
            Minute = dt.Minute;
            SecondNow = dt.Second;

            // Daily values reset at most once per month-and-day flag, and only from local hour 5
            // on.
            if (Hour >= 5)
            {
                if (!UserFileData.GetInstance().GetBoolForKey("DailyTurnAbleIsUpdate" + this.Month + "*" + this.Day))
                {
                    UserFileData.GetInstance().SetBoolForKey("DailyTurnAbleIsUpdate" + this.Month + "*" + this.Day, true);
                    UserFileData.GetInstance().SetIntForKey("DailyTurnTableTimeNum", int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50061")));
                    UserFileData.GetInstance().SetIntForKey("DiamondADrefection", int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50074")));
                    UserFileData.GetInstance().SetIntForKey("ADrefection", int.Parse(ConfigXlsDate.Getinstan().ValueOfID("50073")));
                    UserFileData.GetInstance().SetIntForKey("DoubleCheckIn", 1);
                }
            }
            // On the first successful fetch ever, the time is saved and isGetOfflineReward is set,
            // so no offline reward opens in that session.
            if (PlayerPrefs.GetInt("firstgettime",0) == 0)
            {
                PlayerPrefs.SetString(LASTGETEARNINGSPERUTC, UtcTime.ToString());
                PlayerPrefs.SetInt("firstgettime",1);
                isGetOfflineReward = true;
            }


            isOnlineUtcOk = true;
        }
        else
        {
            isOnlineUtcOk = false;
        }
    }



    /// <summary>
    /// Opens the panel only when it has not been shown yet and a positive saved time exists. At
    /// least minProfitTime seconds must also have passed since that time, and
    /// "RecordOfGeneralModel" must be above 1.
    /// </summary>
    public bool offlinetimer()
    {
        if (isGetOfflineReward) return false;
        string lastTime = PlayerPrefs.GetString(LASTGETEARNINGSPERUTC);
        if (string.IsNullOrEmpty(lastTime)) return false;

        long lastUtc = long.Parse(lastTime);

        if (lastUtc <= 0) return false;
        if (UtcTime - lastUtc < minProfitTime) return false;

        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") <= 1)
        {
            return false;
        }
        isGetOfflineReward = true;
        UIManager.GetInstance().ShowUIForms("OfflineRetwardPanel", "uilayer_1");
        return true;
    }

    /// <summary>
    /// Clears the store-type-2 buff flag once the current time reaches its saved "BuffFinishTime2"
    /// stamp.
    /// </summary>
    void JudgeDiamondBuff()
    {
        if (UserFileData.GetInstance().GetBoolForKey("DiamondStoreType_" + 2))
        {
            if (getUtcNow() >= Int64.Parse(UserFileData.GetInstance().GetStringForKey("BuffFinishTime" + 2)))
            {
                UserFileData.GetInstance().SetBoolForKey("DiamondStoreType_" + 2, false);
            }
        }
    }


    public int Getyear()
    {
        return Year;
    }
    public int Getmonth()
    {
        return Month;
    }
    public int GetDay()
    {
        return Day;
    }
    public int GetHour()
    {
        return Hour;
    }
    public int getMinute()
    {
        return Minute;
    }
    public int getSecond()
    {
        return SecondNow;
    }

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    public long getUtcNow()
    {
        // Falls back to the device clock only while no time has been stored, then keeps that value
        // until the next fetch overwrites it.
        if (UtcTime == 0)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
            UtcTime = Convert.ToInt64(ts.TotalSeconds);
        }
        return UtcTime;
    }

    public string ThisTimeDay()
    {
        return "_" + Getmonth() + "_" + GetDay();
    }




}
