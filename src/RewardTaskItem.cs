/*
 * Fills one reward-task row from RewardTaskDate, using its list position. The task text and needed
 * amount are read from the table, and the saved diamond balance gives a progress ratio. A saved
 * per-task flag marks the reward as already taken. ShowThisItem works out the ratio and a GetType
 * state. shoeItem then turns that state into the button sprite, label text, click action and
 * slider value.
 */
using System;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class RewardTaskItem : MonoBehaviour
{
    private Image IconImg;
    private Text TaskExplain;
    private Slider NowSpeed;
    private Button GetReward;
    private Text RewardNum;
    private Image RewardIcon;
    private GameObject AlredyGet;
    /// <summary>
    /// This is the progress ratio: diamond balance divided by the needed value. For example, 30 of
    /// 100 gives 0.3.
    /// </summary>
    private float FloatValue;
    private GetType getType;

    private void Awake()
    {
        IconImg = GameTool.GetTheChildComponent<Image>(this.gameObject, "Icon");
        TaskExplain = GameTool.GetTheChildComponent<Text>(gameObject, "TaskExplain");
        NowSpeed = GameTool.GetTheChildComponent<Slider>(this.gameObject, "SpeedSlider");
        GetReward = GameTool.GetTheChildComponent<Button>(this.gameObject, "ButGet");
        RewardNum = GameTool.GetTheChildComponent<Text>(gameObject, "RewardNum");
        RewardIcon = GameTool.GetTheChildComponent<Image>(gameObject, "RewardIcon");
        AlredyGet = GameTool.GetTheChildComponent<Image>(this.gameObject, "AlredyGet").gameObject;
    }

    public void ShowThisItem()
    {
        // The list index is used directly as the table row, with no +1.
        int index = transform.GetComponent<UIWarpContentItem>().Index;

        TaskExplain.text = RewardTaskDate.GetInstance().GetValue(index, RewardTaskDate.Horizontal.Explain);
        print(index);
        int NeedValue = int.Parse(RewardTaskDate.GetInstance().GetValue(index, RewardTaskDate.Horizontal.NeedValue));
        string IsBuyAllGun = "";
        string RewardId = RewardTaskDate.GetInstance().GetValue(index, RewardTaskDate.Horizontal.ID);
        decimal Diamonds = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
        if (IsBuyAllGun == "1")
        {
            FloatValue = (float) Diamonds / (float) NeedValue;
            if (FloatValue >= 1)
            {
                getType = GetType.ToGet;
            }
            else
            {
                getType = GetType.CannotGet;
            }
        }
        else
        {
            // The claimed flag is stored per task ID under Alredygettask_ followed by the ID. Once
            // it is set, the row shows AlreadyGet whatever the ratio is.
            if (!UserFileData.GetInstance().GetBoolForKey("Alredygettask_" + RewardId))
            {
                // Float division does not throw here. A NeedValue of 0 gives infinity, and so
                // ToGet, for a positive balance, or NaN, and so CannotGet, for a zero balance.
                FloatValue = (float) Diamonds / (float) NeedValue;
                if (FloatValue >= 1)
                {
                    getType = GetType.ToGet;
                }
                else
                {
                    getType = GetType.CannotGet;
                }
            }
            else
            {
                FloatValue = (float) Diamonds / (float) NeedValue;
                getType = GetType.AlreadyGet;
            }
        }

        shoeItem();
    }

    void shoeItem()
    {
        // Listeners are cleared because the row can be shown again. The AlreadyGet case adds none,
        // so its button does nothing.
        GetReward.onClick.RemoveAllListeners();
        switch (getType)
        {
            case GetType.CannotGet:
                GetReward.image.sprite=FactoryManager.assetFactory.LoadTaskSprite("diban3");
                RewardNum.text = TextCsvDate.Getinstance().TextValue("80052");
                // The not-yet and ready states open the same ReceivingPanel. Only the sprite and
                // the label text differ between them.
                GetReward.onClick.AddListener(() =>
                {
                    UIManager.GetInstance().ShowUIForms("ReceivingPanel","uilayer_1");
                   
                });
                break;
            case GetType.ToGet:
                GetReward.image.sprite=FactoryManager.assetFactory.LoadTaskSprite("icon1");
                RewardNum.text = TextCsvDate.Getinstance().TextValue("80053");
                GetReward.onClick.AddListener(() =>
                {
                    UIManager.GetInstance().ShowUIForms("ReceivingPanel","uilayer_1");
                   
                });
                break;
            case GetType.AlreadyGet:
                RewardNum.text = TextCsvDate.Getinstance().TextValue("80051");
                GetReward.image.sprite=FactoryManager.assetFactory.LoadTaskSprite("icon1");
                break;
            default:
                break;
        }

        // The slider value is set after the switch for every state. Unity's Slider clamps a value
        // outside its range.
        NowSpeed.value = FloatValue;
    }

    enum GetType
    {
        CannotGet,
        ToGet,
        AlreadyGet
    };
}
