/*
 * One row of a daily gift list whose rewards unlock by watching ads. ShowItem derives the 1-based
 * row from the UIWarpContentItem index, reads frequency and reward data from DailyGift, and
 * compares today's ad count with the frequency to show the ad button, the claim button or the
 * claimed badge. Counts and claimed flags are stored under keys holding the month and day from
 * Awake. GetReward pays coins, diamonds or weapons, and Finish records the claim, fires a
 * statistics event and broadcasts a refresh.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 每日礼包
/// </summary>
public class DailyGifeItem : MonoBehaviour
{
    UIWarpContentItem TransformGetCom;
    Image IconImg;
    Text RewardNum;
    Button GetBut;
    Button ResidualTimes;
    Image RewadIcon;
    Text ResidualTimesText;
    string type;
    GameObject AlredyGetGam;
    int RewardQuantity;
    int Rewardindex;
    string timeDay;
    string KeyOfIsAlredyGet;
    string[] ResidualTimesStr;
    Text clickGetText;
    Text AlredyGet;
    private int indexThis;
    void Awake()
    {
        // Built once in Awake, so an item kept alive past midnight keeps the earlier day's keys.
        // If Getmonth returns 3 and GetDay returns 7, this is "_3_7".
        timeDay ="_"+TimeMag.GetInstance.Getmonth()+"_"+TimeMag.GetInstance.GetDay();
        IconImg = GameTool.GetTheChildComponent<Image>(this.gameObject, "Icon");
        RewardNum = GameTool.GetTheChildComponent<Text>(this.gameObject, "TaskName");
        ResidualTimes = GameTool.GetTheChildComponent<Button>(this.gameObject, "ResidualTimes");
        RewadIcon = GameTool.GetTheChildComponent<Image>(ResidualTimes.gameObject, "RewardIcon");
        ResidualTimesText = GameTool.GetTheChildComponent<Text>(ResidualTimes.gameObject, "RewardNum");
        GetBut = GameTool.GetTheChildComponent<Button>(this.gameObject, "GetBut");
        AlredyGetGam= GameTool.GetTheChildComponent<Image>(this.gameObject, "AlredyGet").gameObject;
        clickGetText = GameTool.GetTheChildComponent<Text>(GetBut.gameObject, "Text");
        AlredyGet = GameTool.GetTheChildComponent<Text>(AlredyGetGam, "Text");
        GetBut.onClick.AddListener(GetReward);
        // ShowItem places the remaining ad count between pieces 0 and 1, so the text needs a '*'.
        ResidualTimesStr = TextCsvDate.Getinstance().TextValue("80049").Split('*');
        clickGetText.text = TextCsvDate.Getinstance().TextValue("80053");
        AlredyGet.text = TextCsvDate.Getinstance().TextValue("80051");
    }

    public void ShowItem()
    {
        TransformGetCom = transform.GetComponent<UIWarpContentItem>();
        // List index 0 becomes row 1. The row number keys both DailyGift and the claimed flag.
        indexThis = TransformGetCom.Index + 1;
        // One ad-count key per day, shared by every row, for example "WatchAd_3_7".
        string CountKey ="WatchAd"+timeDay;
        int NowCount = GameFrameWork.UserFileData.GetInstance().GetIntForKey(CountKey);
        int Frequency = int.Parse(DailyGift.GetInstance().GetValueOfIndex(indexThis, DailyGift.DailyEnum.Frequency));//频率
        // Claimed flag per row per day, for example "WatchAd_3_7_DailyGift_2".
        KeyOfIsAlredyGet = CountKey + "_DailyGift_" + indexThis;
        type = DailyGift.GetInstance().GetValueOfIndex(indexThis, DailyGift.DailyEnum.RewardType);
        int RewardCoefficient= int.Parse(DailyGift.GetInstance().GetValueOfIndex(indexThis, DailyGift.DailyEnum.RewardCoefficient));//奖励系数
        // Remaining ads are Frequency − NowCount: 3 − 1 shows 2. It goes negative if the count
        // passes the frequency.
        ResidualTimesText.text = ResidualTimesStr[0] + (Frequency - NowCount) + ResidualTimesStr[1];
        int MaxGunLevel = GameFrameWork.UserFileData.GetInstance().GetIntForKey("MaxGunNow");
        RewardQuantity = int.Parse(DailyGift.GetInstance().GetValueOfIndex(indexThis, DailyGift.DailyEnum.RewardNum));
        // Weapon level the reward is based on. MaxGunNow 8 with coefficient 2 gives 6, and values
        // at or below 0 are raised to 1 before use.
        Rewardindex = MaxGunLevel - RewardCoefficient;
        // Listeners are cleared because the list reuses items, which would otherwise stack
        // handlers.
        ResidualTimes.onClick.RemoveAllListeners();
        // && binds tighter than ||, so the ad button is active when (this row is unclaimed and the
        // previous row is claimed today) or the row is 1.
        if (!GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeyOfIsAlredyGet)&& GameFrameWork.UserFileData.GetInstance().GetBoolForKey(CountKey+"_DailyGift_"+(indexThis-1))||indexThis==1)
        {
            ResidualTimes.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("diban22");
            RewadIcon.sprite= FactoryManager.assetFactory.LoadTaskSprite("Dailyshiping_icon");
            // The callback only broadcasts messages. It does not change the stored ad count here.
            ResidualTimes.onClick.AddListener(() => { ADSSdkManager.Instance.ShowRewardAd(() => {
                GameFrameWork.Messenger.Broadcast("WatchVideoThisDay"); GameFrameWork.Messenger.Broadcast("UpdateDailyGigtItem"); });
            });
        }
        else
        {
            // Locked rows get a grey button, and their count text is replaced by text entry 80052.
            RewadIcon.sprite= FactoryManager.assetFactory.LoadTaskSprite("shiping_icon2");
            ResidualTimesText.text = TextCsvDate.Getinstance().TextValue("80052");
            ResidualTimes.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_hui");
        }
        if (Rewardindex <= 0) { Rewardindex = 1; }
        switch (type)
        {
            case "1":
                IconImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Dailytubiao1");
                // Coins are the Coin column at Rewardindex times RewardQuantity. GetReward pays
                // the same formula.
                RewardNum.text = "X " + DateManager.GetInstance.ChangeCompany(decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Rewardindex, (int)DateManager.TagOgGunDate.Coin)) * RewardQuantity, 2);
                break;
            case "2":
                IconImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Dailytubiao2");
                RewardNum.text = "X " + DateManager.GetInstance.DiamondsNum(decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Rewardindex, (int)DateManager.TagOgGunDate.Diamonds)) * RewardQuantity, 2);
                break;
            case "3":
                IconImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("tubiao1");
                RewardNum.text = "X "+RewardQuantity;
                break;
        }

        // Three states: count reached and claimed shows the badge, count reached and unclaimed
        // shows the claim button, and otherwise the ad button shows.
        if (NowCount>= Frequency)
        {
            //领取完毕
           
            if (GameFrameWork.UserFileData.GetInstance().GetBoolForKey(KeyOfIsAlredyGet))
            {
                GetBut.gameObject.SetActive(false);
                ResidualTimes.gameObject.SetActive(false);
                AlredyGetGam.SetActive(true);
            }
            else
            {
                GetBut.gameObject.SetActive(true);
                ResidualTimes.gameObject.SetActive(false);
                AlredyGetGam.SetActive(false);
            }
            
        }
        else
        {
            //未领取
            GetBut.gameObject.SetActive(false);
            ResidualTimes.gameObject.SetActive(true);
            AlredyGetGam.SetActive(false);
            
        }
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    private void GetReward()
    {
        // Uses the type, Rewardindex and RewardQuantity left by the most recent ShowItem.
        decimal number;
        GameObject Teffecr = null;
      
        switch (type)
        {
            case "1":
                Teffecr= FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                number= decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Rewardindex, (int)DateManager.TagOgGunDate.Coin)) * RewardQuantity;
                GameFrameWork.UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(GameFrameWork.UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + number) + "");
                GameFrameWork.Messenger.Broadcast("ChangeCoin");
                SoundManager.Instance.PlayAudioOnce(120057, null, 1, false);
                Finish();
                break; 
            case "2":
                Teffecr= FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                number= decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Rewardindex, (int)DateManager.TagOgGunDate.Diamonds)) * RewardQuantity;
                DateManager.GetInstance.SetDiamonds(number + "");
                GameFrameWork.Messenger.Broadcast("ChangeDiamonds");
                SoundManager.Instance.PlayAudioOnce(120067, null, 1, false);
                Finish();
                break; 
            case  "3":
                // Weapons need at least RewardQuantity empty slots. Otherwise a tip is shown and
                // nothing is recorded.
                if(DateManager.GetInstance.CountOdNull()< RewardQuantity)
                {
                GameFrameWork.UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                    TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80013"));
                }
                else
                {
                    // Finish is called before the weapons are inserted. Each insert checks
                    // IsHaveNull again and adds 1 to "NumOfGunBuy_" plus the level.
                    Finish();
                    for (int i = 0; i < RewardQuantity; i++)
                    {
                        if(DateManager.GetInstance.IsHaveNull())
                        {
                            DateManager.GetInstance.insertList(Rewardindex);
                            GameFrameWork.UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + Rewardindex, GameFrameWork.UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + Rewardindex) + 1);

                        }
                }
                    GameFrameWork.Messenger.Broadcast("UpdateGunShow");
                }
                break;
        }
        // Only the coin and diamond cases fetch an effect, which is moved to the world origin.
        if (Teffecr)
        {
            Teffecr.transform.position = new Vector3(0, 0, 0);
        }
    }

    void Finish()
    {
        // The statistics event fires only for a claim that pays, not for the no-space tip.
        SetEvent();
        // Setting the flag and broadcasting a refresh lets the next row meet its previous-row
        // condition.
        GameFrameWork.UserFileData.GetInstance().SetBoolForKey(KeyOfIsAlredyGet, true);
        GameFrameWork.Messenger.Broadcast("UpdateDailyGigtItem");
    }

    void SetEvent()
    {
        // Rows 1 to 5 each send their own event. Any other row sends none.
        switch (indexThis)
        {
            case 1:
                StatisticalEvents.GetInstance().EventCall("SupplyClaimOne");
                break;
            case 2:
                StatisticalEvents.GetInstance().EventCall("SupplyClaimTwo");
                break;
            case 3:
                StatisticalEvents.GetInstance().EventCall("SupplyClaimThree");
                break;
            case 4:
                StatisticalEvents.GetInstance().EventCall("SupplyClaimFour");
                break;
            case 5:
                StatisticalEvents.GetInstance().EventCall("SupplyClaimFive");
                break;
        }

        
    }
}
