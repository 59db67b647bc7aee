/*
 * Fills one row of a daily task list and lets the player claim its reward. ShowThisItem maps the
 * row's index to a task record, reads a progress counter saved under a key for the current day,
 * and sets the claim button's state. It also stores the reward fields that EventGetReward needs
 * later. A claim writes a per-day "Get" flag, adds the reward to the saved currency, plays an
 * effect, and broadcasts the change.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;
using DG.Tweening;

public class TaskItem : MonoBehaviour
{
    int index;
    UIWarpContentItem TransformGetCom;
    TaskPanel taskPanel;
    Text TaskName;
    Image Icon;//每个的背景显示图片
    Text TaskExplain;
    Slider NowSpeed;
    Button GetReward;
    Text rewardNum;
    Image RewardIcon;
    GameObject AlredyGet;
    Text Alredygetname;
    private void Awake()
    {
        var thisobj = this.gameObject;
        TaskName = GameTool.GetTheChildComponent<Text>(thisobj, "TaskName");
        Icon = GameTool.GetTheChildComponent<Image>(thisobj, "Icon");
        TaskExplain = GameTool.GetTheChildComponent<Text>(thisobj, "TaskExplain");
        NowSpeed = GameTool.GetTheChildComponent<Slider>(thisobj, "SpeedSlider");
        GetReward = GameTool.GetTheChildComponent<Button>(thisobj, "ButGet");
        rewardNum = GameTool.GetTheChildComponent<Text>(GetReward.gameObject, "RewardNum");
        RewardIcon = GameTool.GetTheChildComponent<Image>(GetReward.gameObject, "RewardIcon");
        AlredyGet = GameTool.GetTheChildComponent<Image>(this.gameObject, "AlredyGet").gameObject;
        Alredygetname = GameTool.GetTheChildComponent<Text>(AlredyGet, "Text");
        // The "already claimed" label is set once, from text key 80019.
        Alredygetname.text = TextCsvDate.Getinstance().TextValue("80019");
    }

    /// <summary>
    /// Rebuilds the row from scratch each time it is shown. The fields it sets, such as KeySave,
    /// RewardKay, RewardValue and RewardType, are what a later button click uses.
    /// </summary>
    public void ShowThisItem()
    {
        TransformGetCom = transform.GetComponent<UIWarpContentItem>();
        taskPanel = transform.GetComponentInParent<TaskPanel>();
        int i = TransformGetCom.Index;
        // The row's display index goes through the panel's sort to get the task's data index.
        int tagertData = taskPanel.TaskIndexSort(i);
        TaskName.text = TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.Name);
        TaskExplain.text = TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.Explain);
        TaskType = TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.Type);

        RewardId = TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.TargetId);
        // int.Parse and decimal.Parse throw FormatException if the task data holds a non-numeric
        // value.
        NeedValue = int.Parse(TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.NeedValue));
        RewardValue = decimal.Parse(TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.RewardValue));
        rewardNum.text = DateManager.GetInstance.ChangeCompany(RewardValue, 2);
        RewardType = TaskDate.GetInstance().GetValueOfDate(tagertData, TaskDate.TaskEnum.RewardType);

       

        // For example, month 3 and day 7 give "_3_7", so each day's counters and claim flags use
        // new keys.
        timeDay = "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();
        // Reset to the unclaimed look first; the branches below switch to the claimed look only if
        // needed.
        NotGet();
        // With no target ID, the key depends only on the task type: 1 for kills, 3 for merges,
        // anything else for ads, as the panel sorts it.
        if (string.IsNullOrEmpty(RewardId))
        {

            if (TaskType == "1")//杀怪
            {
                KeySave = "monsterKill"+ timeDay;
            }
            else if (TaskType == "3")//多少次合成
            {
                KeySave = "TimesOfSynthesis" + timeDay;
            }
            else//看广告次数
            {
                KeySave =  "WatchAd" + timeDay;
            }
        }
        else
        {
            // Tasks with a target ID use that ID as the counter's prefix, for example "20003_3_7".
            KeySave = RewardId + timeDay;
        }
        float ValueNow = UserFileData.GetInstance().GetIntForKey(KeySave);
       
        // This is float division, so a counter of 3 with NeedValue 5 gives 0.6. A NeedValue of 0
        // gives Infinity, which counts as complete, or NaN when the counter is also 0.
        float ValueSpeed = (ValueNow / NeedValue);
        NowSpeed.value = ValueSpeed;

        
        // Old listeners are removed so that showing the row again never stacks click handlers.
        GetReward.onClick.RemoveAllListeners();
        GetReward.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_hui");
        // There are three states. An unclaimed and complete task gets the active sprite and a
        // click handler. A claimed task hides the button. An unclaimed and incomplete task keeps a
        // grey button with no handler.
        if (!UserFileData.GetInstance().GetBoolForKey(KeySave + "Get")
            && ValueSpeed >= 1f)
        {
            GetReward.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("diban22");
            GetReward.onClick.AddListener(EventGetReward);


        }
        else if (UserFileData.GetInstance().GetBoolForKey(KeySave + "Get"))
        {
            AlredyGetEvent();

           
        }
        // These fill RewardKay, RewardIconName and IconName. Types that match no case keep the
        // values from an earlier call.
        SwitchType();
        IconNameGet();
        if (IconName != "")
        {
            Icon.sprite = FactoryManager.assetFactory.LoadTaskSprite(IconName);
        }

        if (RewardIconName != "")
        {
            RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite(RewardIconName);
        }
    }
    string KeySave;
    string TaskType;
    string RewardId;
    int NeedValue;
    string RewardType;
    string timeDay;
    decimal RewardValue;
    string IconName;
    string RewardKay;
    string RewardIconName;
    /// <summary>
    /// Pays out a completed task once, then switches the row to the claimed look and broadcasts
    /// "GetDailyTask".
    /// </summary>
    void EventGetReward()
    {

        // The flag is checked again and set before paying, so repeated clicks pay only once.
        if (!UserFileData.GetInstance().GetBoolForKey(KeySave + "Get"))
        {
            UserFileData.GetInstance().SetBoolForKey(KeySave + "Get", true);
            // Diamonds go through DateManager. Any other reward key is read as a decimal string,
            // added to, and saved back.
            if (RewardKay == "DiamondsNumNow")
            {
                DateManager.GetInstance.SetDiamonds(RewardValue + "");
            }
            else
            {
                // decimal.Parse throws if the stored string isn't a number.
                decimal getvalue = decimal.Parse(UserFileData.GetInstance().GetStringForKey(RewardKay)) + RewardValue;
                UserFileData.GetInstance().SetStringForKey(RewardKay, getvalue + "");
            }

            GameObject GetEffect = null;
            // Types 2 and 3 both broadcast a diamond change, but only type 2 plays a sound. Other
            // types give no effect or broadcast.
            switch (RewardType)
            {
                case "1":
                    GetEffect = FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                    Messenger.Broadcast("ChangeCoin");
                    SoundManager.Instance.PlayAudioOnce(120057, null);
                    break;
                case "2":
                    GetEffect = FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                    Messenger.Broadcast("ChangeDiamonds");
                    SoundManager.Instance.PlayAudioOnce(120067, null);
                    break;
                case "3":
                    GetEffect = FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                    Messenger.Broadcast("ChangeDiamonds");
                    break;
                default:
                    break;
            }

            // The effect, if one was created, is placed at the world origin.
            if (GetEffect)
            { GetEffect.transform.position = new Vector3(0, 0, 0); }
            AlredyGetEvent();
            Messenger.Broadcast("GetDailyTask");
        }
    }

    /// <summary>
    /// Maps the reward type to the saved currency key and reward icon; types 2 and 3 both pay
    /// diamonds.
    /// </summary>
    void SwitchType()
    {
        switch (RewardType)
        {
            case "1":
                RewardKay = "CoinNumNow";
                RewardIconName = "Gold";
                break;
            case "2":
                RewardKay = "DiamondsNumNow";
                RewardIconName = "Diamonds";
                break;
            case "3":
                RewardKay = "DiamondsNumNow";
                RewardIconName = "Diamonds";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Picks the row's background icon from the task type.
    /// </summary>
    void IconNameGet()
    {
        switch (TaskType)
        {
            case "1":
                IconName = "tubiao1";
                break;
            case "2":
                IconName = "tubiao1";
                break;
            case "4":
                IconName = "tubiao2";
                break;
            case "3":
                IconName = "tubiao1";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows the claim button and hides the "already claimed" mark.
    /// </summary>
    void NotGet()
    {
        AlredyGet.SetActive(false);
        GetReward.gameObject.SetActive(true);
    }

    /// <summary>
    /// The opposite of NotGet: hides the button and shows the "already claimed" mark.
    /// </summary>
    void AlredyGetEvent()
    {
        AlredyGet.SetActive(true);
        GetReward.gameObject.SetActive(false);
    }

}
