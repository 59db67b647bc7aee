/*
 * Computes notification flags for whether any daily task or achievement reward can be claimed,
 * whether check-in is available and whether a daily gift can be claimed. Each flag reads progress
 * counters and "claimed" booleans from UserFileData using keys built from counter names, and daily
 * keys carry a month/day suffix. timeDay is built in Start, so DailyGiftHaveFinish depends on
 * Start having run, while DailySort builds its own suffix.
 */
using System;
using GameFrameWork;
using UnityEngine;
public class OtherPanelHaveFinish : MonoBehaviour
{
    string timeDay;
    void Start()
    {
        // Suffix such as "_3_14" when Getmonth and GetDay return 3 and 14. It makes the daily
        // counter keys specific to the day.
        timeDay = "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();
    }
    public bool TaskHaveFinish()
    {
        bool TaskFinish = false;
        // Daily tasks are checked first, and achievements are checked only when no daily task is
        // claimable.
        if (DailySort() == false)
        {
            if (achievementSort() == true)
            {
                TaskFinish = true;
            }
        }
        else
        {
            TaskFinish = true;
        }
        return TaskFinish;
    }
    public bool SignHaveFinish()
    {
        bool SignFinish = false;
        string LastTime = UserFileData.GetInstance().GetStringForKey("lastCheckIn");
        // An empty value means no check-in has been recorded, so check-in is available. Otherwise
        // it is available when the last check-in falls on a different calendar day from now.
        if (LastTime != "")
        {
            long LastlogInTime = long.Parse(LastTime);
            long TimeNow = TimeMag.GetInstance.getUtcNow();
            if (isoneDay(LastlogInTime, TimeNow) == false)
            {
                SignFinish = true;
            }
        }
        else
        {
            SignFinish = true;
        }
        return SignFinish;

    }
    public bool DailyGiftHaveFinish()
    {
        bool DailyGiftFinish = false;
        // Gift rows are 1-based, up to and including LenthList.
        for (int i = 1; i < DailyGift.GetInstance().LenthList() + 1; i++)
        {
            int frqType = int.Parse(DailyGift.GetInstance().GetValueOfIndex(i, DailyGift.DailyEnum.Frequency));

            string Key = "WatchAd" + timeDay;
            int Num = UserFileData.GetInstance().GetIntForKey(Key);
            string monthday = Key + "_DailyGift_" + i;
            bool isGet = UserFileData.GetInstance().GetBoolForKey(monthday);
            // Gift i is claimable when today's ad count has reached its Frequency and its claimed
            // flag is unset. For example, 3 ads against a frequency of 2 with no flag returns
            // true.
            if (Num >= frqType && isGet == false)
            {
                DailyGiftFinish = true;
                break;
            }
        }
        return DailyGiftFinish;
    }
    private bool DailySort()
    {
        bool TaskFinish = false;
        int TaskNumMax = TaskDate.GetInstance().lenthListt();
        string monthday = "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();
        for (int i = 1; i < TaskNumMax + 1; i++)
        {
            string SpecialType = TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.TargetId);
            string TaskType = TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.Type);
            string GetTaskKey;
            // Without a TargetId, the counter comes from Type: "1" uses monsterKill, "3" uses
            // TimesOfSynthesis and anything else uses WatchAd, each with today's suffix.
            if (SpecialType == "")
            {
                if (TaskType == "1")
                {
                    GetTaskKey = "monsterKill" + monthday;
                }
                else if (TaskType == "3")
                {
                    GetTaskKey = "TimesOfSynthesis" + monthday;
                }
                else
                {
                    GetTaskKey = "WatchAd" + monthday;
                }
            }
            else
            {
                GetTaskKey = SpecialType + monthday;
            }
            int NeedNum = int.Parse(TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.NeedValue));
            // Float division. If NeedNum is 0, a positive count gives infinity and counts as
            // complete, while a zero count gives NaN and does not.
            float progressValue = (float)UserFileData.GetInstance().GetIntForKey(GetTaskKey) / (float)NeedNum;
            if (progressValue >= 1f && UserFileData.GetInstance().GetBoolForKey(GetTaskKey + "Get") == false)
            {
                TaskFinish = true;
                break;
            }
        }
        return TaskFinish;
    }

    private bool achievementSort()
    {
        bool TaskFinish = false;
        int achievementLenth = TaskDate.GetInstance().AchievementLenth();
        string SpecialId;
        string GetTaskKey = null;

        for (int i = 1; i < achievementLenth + 1; i++)
        {
            SpecialId = TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.TargetId);
            string TaskType = TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.Type);
            // Achievement counters carry no date suffix, so they are read as running totals.
            if (string.IsNullOrEmpty(SpecialId))
            {
                if (TaskType == "1")
                {
                    GetTaskKey = "monsterKill";
                }
                else if (TaskType == "3")
                {
                    GetTaskKey = "TimesOfSynthesis";
                }
                else if (TaskType == "5")
                {
                    GetTaskKey = "HeadBoomKill";
                }
                else
                {
                    GetTaskKey = "WatchAd";
                }
            }
            else
            {
                GetTaskKey = SpecialId;
            }
            int NeedNum = int.Parse(TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.NeedValue));
            float progressValue = (float)UserFileData.GetInstance().GetIntForKey(GetTaskKey) / (float)NeedNum;
            // The suffix is added after progress is read, so it affects only the claimed-flag key.
            // For example, "monsterKill_100Get" lets several tiers share one counter while being
            // claimed separately.
            GetTaskKey = GetTaskKey + "_" + NeedNum;
            if (progressValue >= 1f && UserFileData.GetInstance().GetBoolForKey(GetTaskKey + "Get") == false)
            {
                TaskFinish = true;
                break;
            }
        }
        return TaskFinish;
    }
    /// <summary>
    /// 是否是同一天
    /// </summary>
    private bool isoneDay(long lastday, long nowDay)
    {

        DateTime DatafirstDay = UtcToDate(lastday);
        DateTime DatalastDay = UtcToDate(nowDay);
        // Two timestamps are on the same day when their year, month and day all match after
        // conversion.
        return DatafirstDay.Year == DatalastDay.Year && DatafirstDay.Month == DatalastDay.Month && DatafirstDay.Day == DatalastDay.Day;
    }
    private DateTime UtcToDate(long Utctime)
    {
        // Unix seconds are added to midnight 1970-01-01 with no time-zone conversion, so days
        // change at UTC midnight. For example, 86399 is still Jan 1 and 86400 is Jan 2.
        DateTime Date = new DateTime(1970, 1, 1, 0, 0, 0);
        Date = Date.AddSeconds(Utctime);
        return Date;
    }
}
