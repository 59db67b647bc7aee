/*
 * Pop-up that grants coins after a rewarded video. The first Display looks up its controls, wires
 * the buttons once and starts an endless pulse on the watch button; every Display recomputes the
 * coin amount from the current gun level and shows the remaining daily tries. When the ad
 * finishes, the callback uses up one daily try, adds the coins to the saved total, broadcasts the
 * change, spawns a coin effect and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;
using DG.Tweening;

public class VideoGetCoinReward : BaseUIForm
{
    Button GetBut;
    Text RewardText;
    Text getText;
    Text ResidueDegree;
    string denominator; // 分母
    decimal Coinget; //奖励金币
    Button CloseBut;//关闭按钮
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;  //弹出窗口
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal; //普通模式
        CurrentUIType.UI_IsCanBack = true;
    }
    /// <summary>
    /// Keeps listeners and the tween from being added again on reopen.
    /// </summary>
    bool isFirstOpen = true;
    public override void Display()
    {
        base.Display();
        if (isFirstOpen)
        {
            isFirstOpen = false;
            denominator = ConfigXlsDate.Getinstan().ValueOfID("50060");

            ResidueDegree = gameObject.GetTheChildComponent<Text>("ResidueDegree");
            GetBut = gameObject.GetTheChildComponent<Button>("VideoGet");
            RewardText = gameObject.GetTheChildComponent<Text>("RewardNum");
            CloseBut = gameObject.GetTheChildComponent<Button>("Return");

            getText = GetBut.gameObject.GetTheChildComponent<Text>("Text");
            getText.text = TextCsvDate.Getinstance().TextValue("80066");

            GetBut.onClick.AddListener(delegate ()
            {
                StatisticalEvents.GetInstance().EventCall("WatchTheVideoAndGetGoldCoins");
                // The reward runs only inside the ad completion callback.
                ADSSdkManager.Instance.ShowRewardAd(() =>
                {
                    // Uses up one of the saved daily tries; the count is read back in the line
                    // under Display.
                    UserFileData.GetInstance().SetIntForKey("EveryDayRewardTime", UserFileData.GetInstance().GetIntForKey("EveryDayRewardTime") - 1);
                    Messenger.Broadcast("WatchVideoThisDay");
                    GameObject effObj = null;
                    // Adds the Coinget computed by the latest Display.
                    UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + Coinget).ToString());
                    Messenger.Broadcast("ChangeCoin");
                    effObj = FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                    if (effObj)
                    {
                        effObj.transform.position = new Vector3(0, 0, 0);

                    }
                    ClosePanel();

                });
            });

            CloseBut.onClick.AddListener(ClosePanel);

            // Scales to 1.1 in half a second, back to 1 in another half, then waits a second,
            // looping forever.
            DOTween.Sequence().Append(GetBut.transform.DOScale(1.1f, 0.5f))
              .AppendCallback(delegate ()
              {
                  GetBut.transform.DOScale(1f, 0.5f);
              })

          .AppendInterval(1f).SetLoops(-1);//搞定效果
        }
        // 第一步获得最大枪数量  
        int gunLevel = UserFileData.GetInstance().GetIntForKey("MaxGunNow") - int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.WatchVideoGetReward));
        // Gun level is the current maximum minus a configured offset, held at least 1: max 5 with
        // offset 2 gives 3, max 2 with offset 3 gives 1.
        if (gunLevel < 1)
        {
            gunLevel = 1;
        }
        Coinget = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(gunLevel, (int)DateManager.TagOgGunDate.Coin));
        RewardText.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(gunLevel, (int)DateManager.TagOgGunDate.Coin)), 2);
        print(ResidueDegree);
        // Shows remaining tries over the configured daily total.
        ResidueDegree.text = "剩余次数：" + UserFileData.GetInstance().GetIntForKey("EveryDayRewardTime")+ "/" + denominator;
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void ClosePanel()
    {
        // Broadcasts ShowModel before closing the form by its registered name.
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("VideoGetCoinRetward");
    }
}
