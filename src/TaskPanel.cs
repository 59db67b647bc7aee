/*
 * Task popup with two tabs, daily tasks and career achievements, each in its own UIWarpContent
 * list. Display opens the daily tab, and the tab buttons switch the visible list and size its
 * cells so five rows fill the list height. Before a list is built or refreshed, DailySort or
 * achievementSort computes the display order of task indices into TaskItemSort or
 * achievementItemSort, exposed by position through TaskIndexSort and achievementIndexSort. Each
 * list is initialised at most once per showing, gated by DailyOpen and CareerOPen, and Hiding
 * destroys every created cell so the next showing builds them anew.
 */
using DG.Tweening;
using GameFrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : BaseUIForm
{
    /// <summary>
    /// Guards GetCom so lookups and click listeners are set up only once.
    /// </summary>
    bool isFirstopen;
    private Button NextPage;
    private Button Return;
    private Button DailyTask;
    private Button CareerAchievement;
    private Button CloseBut;
    UIWarpContent Dailymainscroll;
    UIWarpContent Careermainscroll;
    /// <summary>
    /// True while the daily list is the visible one; PageNext uses it to pick which list to forward
    /// to.
    /// </summary>
    bool IsTaskPage;
    List<int> TaskItemSort;
    List<int> achievementItemSort;
    GameObject Selected_3D;
    RectTransform TransRect;
    int DailyLenth;
    int CareerLenth;//职业成就长度
    bool CareerOPen;
    bool DailyOpen;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        Selected_3D = GameObject.Find("ModelCmera");
        // Dailymainscroll and Careermainscroll are only assigned in GetCom, so these handlers rely
        // on the panel having been displayed once. The order is recomputed before UpdateItem so
        // the refreshed rows follow it.
        Messenger.AddListener("GetDailyTask", () =>
        {
            DailySort();
            Dailymainscroll.UpdateItem();
        });
        Messenger.AddListener("CareerMission", () =>
        {
            achievementSort();
            Careermainscroll.UpdateItem();
        });
    }
    public override void Display()
    {
        base.Display();
        // Resetting both flags lets each tab call Init again the first time it is selected in this
        // showing, rebuilding the cells that Hiding destroyed.
        CareerOPen = true;
        DailyOpen = true;
        Selected_3D.SetActive(false);
        if (!isFirstopen)
        {
            GetCom();
        }
        DailyBut();
    }
    public override void Hiding()
    {
        base.Hiding();
        Transform UpContent = Dailymainscroll.content;
        Transform DownContent = Careermainscroll.content;
        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and indexing by i reaches every child.
        for (int i = 0; i < UpContent.childCount; i++)
        {
            Destroy(UpContent.GetChild(i).gameObject);
        }
        for (int i = 0; i < DownContent.childCount; i++)
        {
            Destroy(DownContent.GetChild(i).gameObject);
        }
    }

    void GetCom()
    {
        isFirstopen = true;
        var thisSelf = this.gameObject;
        NextPage = GameTool.GetTheChildComponent<Button>(thisSelf, "But_NextPage");
        Return = GameTool.GetTheChildComponent<Button>(thisSelf, "return");
        DailyTask = GameTool.GetTheChildComponent<Button>(thisSelf, "DailyTasks");
        CareerAchievement = GameTool.GetTheChildComponent<Button>(thisSelf, "CareerAchievement");
        Dailymainscroll = GameTool.GetTheChildComponent<UIWarpContent>(thisSelf, "Dailymainscroll");
        Careermainscroll = GameTool.GetTheChildComponent<UIWarpContent>(thisSelf, "Careermainscroll");
        TransRect = Dailymainscroll.GetComponent<RectTransform>();
        CloseBut = transform.GetComponent<Button>();
        NextPage.onClick.AddListener(PageNext);
        Return.onClick.AddListener(ClosePanel);
        DailyTask.onClick.AddListener(() =>
        {
            DailyBut();
            SoundManager.Instance.PlayAudioOnce(120055);
        });
        CareerAchievement.onClick.AddListener(() =>
        {
            achievement();
            SoundManager.Instance.PlayAudioOnce(120055);
        });
    }
    void PageNext()
    {
        if (IsTaskPage)
        {
            Dailymainscroll.SetScrollActionTo(true);
        }
        else
        {
            Careermainscroll.SetScrollActionTo(true);
        }
    }
    void ClosePanel()
    {
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("TaskPanel");
        Messenger.Broadcast("UpdateMainPanel");
    }
    void DailyBut()
    {
        IsTaskPage = true;
        Dailymainscroll.gameObject.SetActive(true);
        Careermainscroll.gameObject.SetActive(false);
        DailyTask.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("meirirenwu_xuanzhong");
        CareerAchievement.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("shengyachengjiu_weixuanzhong");
        DailyLenth = TaskDate.GetInstance().lenthListt();
        DailySort();
        Dailymainscroll.cellWidth = TransRect.rect.width;
        // Five cells plus five 30-unit gaps exactly fill the list height: for a height of 1000,
        // each cell is 170 and 5 × (170 + 30) = 1000.
        Dailymainscroll.cellHeight = ((TransRect.rect.height) / 5f) - 30;
        Dailymainscroll.cellWidthSpace = 0;
        Dailymainscroll.cellHeightSpace = 30;

        // Init runs only on this tab's first selection per showing; later tab switches keep the
        // existing cells.
        if (DailyOpen)
        {
            DailyOpen = false;
            Dailymainscroll.Init(DailyLenth, 0);
        }
    }
    void achievement()
    {
        IsTaskPage = false;
        Dailymainscroll.gameObject.SetActive(false);
        Careermainscroll.gameObject.SetActive(true);
        DailyTask.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("meirirenwu_weixuanzhong");
        CareerAchievement.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("shengyachengjiu_xuanzhong");
        CareerLenth = TaskDate.GetInstance().AchievementLenth();
        achievementSort();
        Careermainscroll.cellWidthSpace = 0;
        Careermainscroll.cellWidth = TransRect.rect.width;
        Careermainscroll.cellHeight = (TransRect.rect.height) / 5f - 30;
        Careermainscroll.cellHeightSpace = 30;

        if (CareerOPen)
        {
            CareerOPen = false;
            Careermainscroll.Init(CareerLenth, 0);
        }
    }
    /// <summary>
    /// Buckets tasks 1..lenth by progress. Claimable tasks (target reached, not yet claimed) come
    /// first, then unfinished ones, then claimed ones, with ascending task index inside each
    /// bucket.
    /// </summary>
    void DailySort()
    {
        int lenth = TaskDate.GetInstance().lenthListt();
        string Taskwanji;
        string ID;
        // Progress keys are per calendar day: month 3, day 7 gives "_3_7", so a new day reads
        // fresh counters.
        string daySuffix = "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();
        List<int> HasGetItemGet = new List<int>();
        List<int> HasGetItemBroke = new List<int>();
        List<int> HasGetItemfinished = new List<int>();
        for (int i = 1; i < lenth + 1; i++)
        {
            Taskwanji = TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.TargetId);
            string Taskleixing = TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.Type);
            // With no target id, the key comes from the type: "1" and "3" have their own counters,
            // and any other type falls back to the "WatchAd" key. For example, type "1" on 3/7
            // reads "monsterKill_3_7".
            if (Taskwanji == "")
            {
                if (Taskleixing == "1")
                {
                    ID = "monsterKill" + daySuffix;
                }
                else if (Taskleixing == "3")
                {
                    ID = "TimesOfSynthesis" + daySuffix;
                }
                else { ID = "WatchAd" + daySuffix; }
            }
            else
            {
                ID = Taskwanji + daySuffix;
            }
            // int.Parse throws on a non-integer NeedValue. Progress is count over need: 7 of 10
            // gives 0.7 and goes to the unfinished bucket, while 10 of 10 checks the "Get" flag,
            // e.g. "monsterKill_3_7Get".
            int TargetNum = int.Parse(TaskDate.GetInstance().GetValueOfDate(i, TaskDate.TaskEnum.NeedValue));
            float ProNum = UserFileData.GetInstance().GetIntForKey(ID) / (float)TargetNum;

            if (ProNum >= 1)
            {
                if (UserFileData.GetInstance().GetBoolForKey(ID + "Get"))
                {
                    HasGetItemfinished.Add(i);
                }
                else
                {
                    HasGetItemGet.Add(i);
                }
            }
            else
            {
                HasGetItemBroke.Add(i);
            }
        }
        // Example: task 1 claimed, 2 unfinished, 3 claimable, 4 unfinished gives [3, 2, 4, 1].
        TaskItemSort = new List<int>();
        foreach (var item in HasGetItemGet)
        {
            TaskItemSort.Add(item);
        }
        foreach (var item in HasGetItemBroke)
        {
            TaskItemSort.Add(item);
        }
        foreach (var item in HasGetItemfinished)
        {
            TaskItemSort.Add(item);
        }
    }
    /// <summary>
    /// Maps a 0-based display position to a task index. It is valid only after DailySort has run,
    /// and a position past the end throws ArgumentOutOfRangeException.
    /// </summary>
    public int TaskIndexSort(int index)
    {
        return TaskItemSort[index];
    }
    public int achievementIndexSort(int index)
    {
        return achievementItemSort[index];
    }
    public void achievementSort()
    {
        int lenth = TaskDate.GetInstance().AchievementLenth();
        string Taskwanji;
        string ID = null;

        List<int> HasGetItemGet = new List<int>();
        List<int> HasGetItemBroke = new List<int>();
        List<int> HasGetItemfinished = new List<int>();
        for (int i = 1; i < lenth + 1; i++)
        {
            Taskwanji = TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.TargetId);
            string Taskleixing = TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.Type);
            // Unlike the daily sort, a null target id also takes the type fallback, and type "5"
            // has its own counter key.
            if (string.IsNullOrEmpty(Taskwanji))
            {
                if (Taskleixing == "1")
                {
                    ID = "monsterKill";
                }
                else if (Taskleixing == "3")
                {
                    ID = "TimesOfSynthesis";
                }
                else if (Taskleixing == "5")
                {
                    ID = "HeadBoomKill";
                }
                else
                {
                    ID = "WatchAd";
                }
            }
            else
            {
                ID = Taskwanji;
            }

            int TargetNum = int.Parse(TaskDate.GetInstance().GetValueAchievement(i, TaskDate.TaskEnum.NeedValue));
            float ProNum = (float)UserFileData.GetInstance().GetIntForKey(ID) / (float)TargetNum;
            // Progress is read before the suffix is added, so tiers of one counter share it, while
            // each tier has its own claimed flag. For example, "monsterKill" with need 100 checks
            // "monsterKill_100Get".
            ID = ID + "_" + TargetNum;
            if (ProNum >= 1)
            {
                if (UserFileData.GetInstance().GetBoolForKey(ID + "Get"))
                {
                    HasGetItemfinished.Add(i);
                }
                else
                {
                    HasGetItemGet.Add(i);
                }
            }
            else
            {
                HasGetItemBroke.Add(i);
            }
        }
        achievementItemSort = new List<int>();
        foreach (var item in HasGetItemGet)
        {
            achievementItemSort.Add(item);
        }
        foreach (var item in HasGetItemBroke)
        {
            achievementItemSort.Add(item);
        }
        foreach (var item in HasGetItemfinished)
        {
            achievementItemSort.Add(item);
        }
    }
}
