/*
 * Reward popup that shows the amount TimeMag.GetInstance.allearnnum and adds it to the saved
 * CoinNumNow balance before closing itself. Awake publishes the instance through the static
 * Instance field. The first Display looks up the children and hooks btnClose and btnVideo (the
 * amount doubled after a rewarded ad); every Display writes the amount.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;

public class CheckInVideoPanel : BaseUIForm
{
    public static CheckInVideoPanel Instance;
    private Button btnClose;
    private Button btnVideo;
    public Text txtNum;
    public Image imaIcon;
    private bool isFirstIn = true;

    private void Awake()
    {
        Instance = this;
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
    }

    public override void Display()
    {
        base.Display();
        if (isFirstIn)
        {
            isFirstIn = false;
            GameObject go = this.gameObject;
            btnClose = GameTool.GetTheChildComponent<Button>(go, "btnClose");
            btnVideo = GameTool.GetTheChildComponent<Button>(go, "btnVideo");
            txtNum = GameTool.GetTheChildComponent<Text>(go, "txtNum");
            imaIcon = GameTool.GetTheChildComponent<Image>(go, "imaIcon");

            btnClose.onClick.AddListener(() => { OnBtnClick(btnClose); });
            btnVideo.onClick.AddListener(() => { ADSSdkManager.Instance.ShowRewardAd(delegate { Messenger.Broadcast("WatchVideoThisDay"); OnBtnClick(btnVideo); }); });
        }
        // The amount text is written on every Display, so it matches what the buttons credit.
        txtNum.text = TimeMag.GetInstance.allearnnum.ToString();
    }

    void OnBtnClick(Button btn)
    {
        if (btn == btnClose)
        {
            // Coin totals are stored as strings and summed with StringArithmetic. The close button
            // adds the amount once, and the video branch adds it doubled.
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(TimeMag.GetInstance.allearnnum, UserFileData.GetInstance().GetStringForKey("CoinNumNow")));
        }
        else if (btn == btnVideo)
        {
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(StringArithmetic.GetInstance().multipy(TimeMag.GetInstance.allearnnum, "2"), UserFileData.GetInstance().GetStringForKey("CoinNumNow")));
        }
        UIManager.GetInstance().CloseUIForms("CheckInVideoPanel");
    }

}
