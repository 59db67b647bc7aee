/*
 * Shows a pop-up for buying stamina with diamonds or earning it from a rewarded ad, using the cost
 * and gain amounts read from config in Awake. Each path is limited by a stored counter:
 * "DiamondADrefection" for diamonds and "ADrefection" for video. Buttons and the pulse animation
 * are wired on the first Display. Both successful paths add stamina through StrengthMag and then
 * close the panel through EventReturn.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhysicalMag : BaseUIForm
{
    private Button DiamondsGet;
    private Button VideoGet;
    private Button Return;

    private Text PhysicalGetOne;
    private Text PhysicalGetTwo;
    private Text PriceDiamonds;

    private bool isFirstOpen = false;
	
	/// <summary>
	/// Diamond cost of one purchase, shown as "X" plus the value.
	/// </summary>
	int StrengthNeedDiamonds;
	/// <summary>
	/// Stamina added by a diamond purchase.
	/// </summary>
	int StrengthAddWithDiamonds;
	/// <summary>
	/// Stamina added after the video.
	/// </summary>
	int StrengthAddWithVideo;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
		
		StrengthNeedDiamonds = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.PhysicalConsumptionDiamondPurchase));
		StrengthAddWithDiamonds = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.DiamondPurchaseRecovery));
		StrengthAddWithVideo = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.WatchVideoGetStrength));
    }
    public override void Display()
    {
        base.Display();
        if (isFirstOpen == false)
        {
            isFirstOpen = true;
            GameObject PhysicalInterface = this.gameObject;
            DiamondsGet = GameTool.GetTheChildComponent<Button>(PhysicalInterface, "DiamondsGet");
            VideoGet = GameTool.GetTheChildComponent<Button>(PhysicalInterface, "VideoGet");
            Return = GameTool.GetTheChildComponent<Button>(PhysicalInterface, "Return");

            PhysicalGetOne = GameTool.GetTheChildComponent<Text>(PhysicalInterface, "PhysicalGetOne");
            PhysicalGetTwo = GameTool.GetTheChildComponent<Text>(PhysicalInterface, "PhysicalGetTwo");
            PriceDiamonds = GameTool.GetTheChildComponent<Text>(PhysicalInterface, "PriceDiamonds");
			
			PriceDiamonds.text = "X" + StrengthNeedDiamonds;

            DiamondsGet.onClick.AddListener(EventDiamondsGet);
            VideoGet.onClick.AddListener(() =>
            {
                // The video is offered only while "ADrefection" is above 0, and a click at 0 does
                // nothing. The counter is decremented before the ad is requested, not in its
                // callback.
                int times = UserFileData.GetInstance().GetIntForKey("ADrefection");
                if (times > 0)
                {
                    UserFileData.GetInstance().SetIntForKey("ADrefection", times - 1);
                    StatisticalEvents.GetInstance().EventCall("AdvertisingForPhysicalStrength");
                    ADSSdkManager.Instance.ShowRewardAd(delegate
                    {
                        EventVideoGet();
                        Messenger.Broadcast("WatchVideoThisDay");
                    });
                }

            });
            Return.onClick.AddListener(EventReturn);
            DOTween.Sequence().
            Append(VideoGet.transform.DOScale(1.1f, 0.5f)).
            AppendCallback(() => { VideoGet.transform.DOScale(1f, 0.5f); }).AppendInterval(1f).SetLoops(-1);
        }
        // Refreshed on every Display, although the values are fixed after Awake.
        PhysicalGetOne.text = "+" + StrengthAddWithDiamonds;
        PhysicalGetTwo.text = "+" + StrengthAddWithVideo;
    }
	
    private void EventDiamondsGet()
    {
        decimal ownDiamonds = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
        // The player must own at least the cost. For example, 50 diamonds with a cost of 30 stores
        // 20. Too few diamonds shows tip 80008, and an exhausted counter sends tip 80087 through
        // "ShowTipEvent".
        if (ownDiamonds >= StrengthNeedDiamonds)
        {
            int DiamondADrefection = UserFileData.GetInstance().GetIntForKey("DiamondADrefection");
            if (DiamondADrefection > 0)
            {
                UserFileData.GetInstance().SetIntForKey("DiamondADrefection", DiamondADrefection - 1);
                // Diamonds are subtracted here and written back as a string, not through
                // SetDiamonds.
                UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", (ownDiamonds - StrengthNeedDiamonds) + "");
                Messenger.Broadcast("ChangeDiamonds");
                StrengthMag.GetInstance().AddStrength(StrengthAddWithDiamonds);
                UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80009"));
                EventReturn();
            }
            else
            {
                Messenger.Broadcast<string>("ShowTipEvent", "80087");
            }
        }
        else
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80008"));
        }
    }

    /// <summary>
    /// Runs from the ad callback: it adds the video stamina and closes the panel.
    /// </summary>
    private void EventVideoGet()
    {
        StrengthMag.GetInstance().AddStrength(StrengthAddWithVideo);
        EventReturn();
    }
    private void EventReturn()
    {
        // "ShowModel" is broadcast before the form closes.
        Messenger.Broadcast("ShowModel");

        UIManager.GetInstance().CloseUIForms("PhysicalInterface");
    }
}
