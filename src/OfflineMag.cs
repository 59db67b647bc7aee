/*
 * Shows a pop-up that pays out the offline earnings held in TimeMag.allearnnum. Closing grants the
 * base amount, and the video button grants twice as much after a rewarded ad. Coin amounts stay
 * strings and are handled through StringArithmetic. Buttons and the pulse animation are set up on
 * the first Display, and both paths close "OfflineRetwardPanel".
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class OfflineMag : BaseUIForm
{
    private bool bFirstIn = true;
    private Button btnClose;
    private Button btnVideo;
    private Text txtNum;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
    }

    public override void Display()
    {
        base.Display();
        // Wiring happens once, so repeat openings don't add more listeners or pulse loops.
        if (bFirstIn)
        {
            bFirstIn = false;
            GameObject gmeObj = this.gameObject;
            btnClose = GameTool.GetTheChildComponent<Button>(gmeObj, "btnClose");
            btnVideo = GameTool.GetTheChildComponent<Button>(gmeObj, "btnVideo");
            txtNum = GameTool.GetTheChildComponent<Text>(gmeObj, "txtNum");
            // Closing still collects the base earnings; it doesn't discard them.
            btnClose.onClick.AddListener(() => { OnBtnClick(btnClose); });
            btnVideo.onClick.AddListener(() =>
            {
                ADSSdkManager.Instance.ShowRewardAd(delegate
                {
                    Messenger.Broadcast("WatchVideoThisDay");
                    // The doubled payout runs from the ad callback, not from the click itself.
                    OnBtnClick(btnVideo);
                });
            });
            DOTween.Sequence().
                Append(btnVideo.transform.DOScale(1.1f, 0.5f)).
                AppendCallback(() => { btnVideo.transform.DOScale(1f, 0.5f); }).AppendInterval(1f).SetLoops(-1);
        }
        // The label is refreshed on every Display, using TransformationCoin with argument 2.
        txtNum.text = StringArithmetic.GetInstance().TransformationCoin(TimeMag.GetInstance.allearnnum, 2);
    }
    void OnBtnClick(Button btn)
    {
        if (btn == btnClose)
        {
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(TimeMag.GetInstance.allearnnum, UserFileData.GetInstance().GetStringForKey("CoinNumNow")));
        }
        else if (btn == btnVideo)
        {
            // The earnings are multiplied by the string "2" and added to the stored coins. For
            // example, earnings of 150 add 300.
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", StringArithmetic.GetInstance().AddString(StringArithmetic.GetInstance().multipy(TimeMag.GetInstance.allearnnum, 2 + ""), UserFileData.GetInstance().GetStringForKey("CoinNumNow")));
        }
        UIManager.GetInstance().CloseUIForms("OfflineRetwardPanel");
    }
}
