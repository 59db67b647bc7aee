/*
 * One achievement row in a TaskPanel list. ShowThisItem maps the list index through the panel's
 * achievementIndexSort to a TaskDate row, loads the text and reward, picks a progress counter key,
 * and sets the slider to the counter divided by NeedValue. The claimed flag is stored under the
 * counter key plus "_" + NeedValue + "Get", so each threshold of one counter is claimed
 * separately. EventGetReward sets that flag, adds the reward to the key chosen by SwitchType, and
 * switches the row to its claimed look.
 */
using UnityEngine;
using UnityEngine.UI;
//成就
public class achievementItem : MonoBehaviour
{
    UIWarpContentItem TransformGetCom;
    TaskPanel taskPanel;

    Text TaskName;
    Image Icon;
    Text TaskExplain;
    Slider NowSpeed;//进度条
    Button GetReward;//奖励谈谈
    Text rewardNum;
    Image RewardIcon;
    string KeySave;
    string TaskType;
    string RewardId;
    int NeedValue;
    string RewardType;
    int RewardValue;
    string IconName;
    string RewardKay;
    string RewardIconName;
    GameObject AlredyGet;
    Text AlredyGetName;
    void Awake()
    {
        GameObject dd = this.gameObject;
        TaskName = GameTool.GetTheChildComponent<Text>(dd, "TaskName");//帮助
        Icon = GameTool.GetTheChildComponent<Image>(dd, "Icon");//图标
        TaskExplain = GameTool.GetTheChildComponent<Text>(dd, "TaskExplain");//帮助解释
        NowSpeed = GameTool.GetTheChildComponent<Slider>(dd, "SpeedSlider");//进度条
        GetReward = GameTool.GetTheChildComponent<Button>(dd, "ButGet");//奖励谈谈
        rewardNum = GameTool.GetTheChildComponent<Text>(GetReward.gameObject, "RewardNum");
        RewardIcon = GameTool.GetTheChildComponent<Image>(GetReward.gameObject, "RewardIcon");
        AlredyGet = GameTool.GetTheChildComponent<Image>(dd, "AlredyGet").gameObject;
        AlredyGetName = GameTool.GetTheChildComponent<Text>(AlredyGet, "Text");
        AlredyGetName.text = TextCsvDate.Getinstance().TextValue("80019");
    }
    public void ShowThisItem()
    {
        TransformGetCom = transform.GetComponent<UIWarpContentItem>();
        taskPanel = transform.GetComponentInParent<TaskPanel>();
        int index = TransformGetCom.Index;
        // The list position is not the table row. The panel's sort decides which TaskDate row this
        // item shows.
        int row = taskPanel.achievementIndexSort(index);//这个是 排序前面是数字 之后的 排序正确
        TaskName.text = TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.Name);
        TaskExplain.text = TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.Explain);
        TaskType = TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.Type);
        RewardId = TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.TargetId);
        NeedValue = int.Parse(TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.NeedValue));

        RewardValue = int.Parse(TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.RewardValue));
        rewardNum.text = DateManager.GetInstance.ChangeCompany(RewardValue, 2);
        RewardType = TaskDate.GetInstance().GetValueAchievement(row, TaskDate.TaskEnum.RewardType);
        // Starts from the unclaimed look, because the list reuses items.
        NotGet();
        // With no TargetId, TaskType 1, 3 and 5 map to fixed counters and any other type uses
        // WatchAd. Otherwise TargetId itself is the counter key.
        if (string.IsNullOrEmpty(RewardId))
        {
            if (TaskType == "1")
            {
                KeySave = "monsterKill";//击杀
            }
            else if (TaskType == "3")
            {
                KeySave = "TimesOfSynthesis";
            }
            else if (TaskType == "5")
            {
                KeySave = "HeadBoomKill";
            }
            else
            {
                KeySave = "WatchAd";
            }
        }
        else
        {
            KeySave = RewardId;
        }

        // Float division: 45 / 50 gives 0.9. Counts past the target give values above 1.
        float SpeedF = (float)GameFrameWork.UserFileData.GetInstance().GetIntForKey(KeySave) / NeedValue;
        // The key now holds the threshold, for example "monsterKill_50", and the claimed flag is
        // "monsterKill_50Get".
        KeySave += "_" + NeedValue;
        NowSpeed.value = SpeedF;

        // Each fill starts greyed with no listener. Only a completed, unclaimed row gets the claim
        // handler.
        GetReward.onClick.RemoveAllListeners();
        GetReward.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_hui");
        //领取奖励 的 注册
        if (!GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeySave + "Get") && SpeedF >= 1)
        {
            GetReward.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("diban22");//可领取
            GetReward.onClick.AddListener(EventGetReward);
        }
        else if (GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeySave + "Get") == true && SpeedF >= 1 &&
         GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeySave + "Get") == true)
        {
            AlredyGetEvent();
        }
        // SwitchType must run before a click, because EventGetReward adds to RewardKay. A
        // RewardType outside 1 to 3 keeps the previous fill's key and icon.
        SwitchType();//切换奖励 会于名字
        IconNameGet();//切换ICON

        // IconName stays null until a TaskType from 1 to 5 has been seen.
        if (IconName != null)
        {
            Icon.sprite = FactoryManager.assetFactory.LoadTaskSprite(IconName);
        }
        if (RewardIconName != null)
        {
            RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite(RewardIconName);
        }
    }
    /// <summary>
    /// 这个是点击 奖励方法注册的方法
    /// </summary>
    private void EventGetReward()
    {
        // The flag is checked again, so repeated clicks pay only once.
        if (!GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeySave + "Get"))//是否又领取
        {
            
            GameFrameWork.UserFileData.GetInstance().SetBoolForKey(KeySave + "Get", true);//设置领取为true
                                                                                          //这个是货币奖励 +=
            if (RewardKay == "DiamondsNumNow")
            {
                DateManager.GetInstance.SetDiamonds(RewardValue + "");
            }
            else
            {
                //现金 钻石 都未+=
                 GameFrameWork.UserFileData.GetInstance().SetStringForKey(RewardKay,(decimal.Parse(GameFrameWork.UserFileData.GetInstance().GetStringForKey(RewardKay)) + RewardValue)+"");
            }
            GameObject tu = null;
            // The balance has already changed. RewardType only picks the effect, message and
            // sound, and type 3 plays no sound.
            switch (RewardType)
            {
                case "1":
                    tu = FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                    GameFrameWork.Messenger.Broadcast("ChangeCoin");
                    SoundManager.Instance.PlayAudioOnce(120057, null, 1, false);
                    break;
                case "2":
                    tu = FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                    GameFrameWork.Messenger.Broadcast("ChangeDiamonds");
                    SoundManager.Instance.PlayAudioOnce(120067, null, 1, false);
                    break;
                case "3":
                    tu = FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                    GameFrameWork.Messenger.Broadcast("ChangeDiamonds");
                    break;
            }
            if (tu)
            {
                tu.transform.position = new Vector3(0, 0, 0);
            }
            
            AlredyGetEvent();

            // Broadcast after every successful claim, following the switch to the claimed look.
            GameFrameWork.Messenger.Broadcast("CareerMission");
        }
    }
    /// <summary>
    /// 切换奖励 包括名字什么的 领取完毕的判断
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
                RewardIconName = "Diamonds";
                RewardKay = "DiamondsNumNow";
                break;
            case "3":
                RewardIconName = "Diamonds";
                RewardKay = "DiamondsNumNow";
                break;
        }
    }
    /// <summary>
    ///icon 图标的 设置 
    /// </summary>
    void IconNameGet()
    {
        // Every listed type gives the same icon name, and other types leave IconName unchanged.
        switch (TaskType)
        {
            case "1":
                IconName = "tubiao3";
                break;
            case "2":
                IconName = "tubiao3";
                break;
            case "3":
                IconName = "tubiao3";
                break;
            case "4":
                IconName = "tubiao3";
                break;
            case "5":
                IconName = "tubiao3";
                break;
        }
    }

    /// <summary>
    /// 取消 那个 领取显示的 picture
    /// </summary>
    void NotGet()
    {
        AlredyGet.SetActive(false);
        GetReward.gameObject.SetActive(true);
    }
    /// <summary>
    /// 领取完成的事件 执行
    /// </summary>
    void AlredyGetEvent()
    {
        AlredyGet.SetActive(true);
        GetReward.gameObject.SetActive(false);
    }
}
