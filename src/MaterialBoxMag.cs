/*
 * Shows a pop-up that offers one random airdrop reward (a gun, coins or diamonds) and pays it out
 * after a rewarded ad. Display chooses the reward kind and stores its amount in fields. The
 * GetReward button logs a statistics event and requests the ad, whose completion callback
 * broadcasts "GetRewardGun". Awake subscribed GetRewardEvent to that message, and it pays out from
 * the values Display stored, so Display must run before the ad completes. Closing through Return
 * or after the payout broadcasts "ShowModel", which pairs with the "CloseModel" broadcast in
 * Display.
 */
using System;
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MaterialBoxMag : BaseUIForm
{
    private Text RewardText;
    private Button GetReward;
    /// <summary>
    /// Reward kind chosen in Display (0 gun, 1 coins, 2 diamonds) and read again by GetRewardEvent.
    /// </summary>
    private int Type;
    /// <summary>
    /// Gun level granted when Type is 0. It is separate from the local Level in Display.
    /// </summary>
    private int level;
    /// <summary>
    /// Holds the amount for both Type 1 (coins) and Type 2 (diamonds).
    /// </summary>
    private decimal RewardCoin;
    private Button ReturnBut;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;

        RewardText = GameTool.GetTheChildComponent<Text>(gameObject, "RewardText");
        GetReward = GameTool.GetTheChildComponent<Button>(gameObject, "GetReward");

        // No reward is paid here. The ad callback broadcasts a message, and GetRewardEvent does
        // the payout.
        GetReward.onClick.AddListener(() =>
        {
            StatisticalEvents.GetInstance().EventCall("AirdropTreasureBox");
            ADSSdkManager.Instance.ShowRewardAd(delegate
            {
                Messenger.Broadcast("GetRewardGun");
                Messenger.Broadcast("WatchVideoThisDay");
            });

        });
        // This is subscribed once per instance in Awake, so every "GetRewardGun" broadcast reaches
        // GetRewardEvent while this object lives.
        Messenger.AddListener("GetRewardGun", GetRewardEvent);

        ReturnBut = GameTool.GetTheChildComponent<Button>(gameObject, "Return");
        ReturnBut.onClick.AddListener(() =>
        {
            UIManager.GetInstance().CloseUIForms("MaterialBox");
            Messenger.Broadcast("ShowModel");
        });


        // Pulse: the button grows to 1.1 over 0.5s, then the callback starts a separate 0.5s
        // shrink to 1 that runs during the 1s interval. SetLoops(-1) repeats this forever.
        DOTween.Sequence().
        Append(GetReward.transform.DOScale(1.1f, 0.5f))
        .AppendCallback(() =>
        {
            GetReward.transform.DOScale(1f, 0.5f);
        
        }).AppendInterval(1f).SetLoops(-1);
    }

    public override void Display()
    {
        base.Display();
        Messenger.Broadcast("CloseModel");
        // Random.Range with ints excludes the upper bound, so the gun kind (0) can be drawn only
        // when IsHaveNull is true. Otherwise only 1 or 2 is possible.
        if (DateManager.GetInstance.IsHaveNull())
        {
            Type = UnityEngine.Random.Range(0, 3);
        }
        else
        {
            Type = UnityEngine.Random.Range(1, 3);
        }
        // The reward level is MaxGunNow minus the configured difference, clamped to at least 1.
        // For example, MaxGunNow 5 with difference 3 gives 2, and MaxGunNow 2 with difference 3
        // gives -1, which becomes 1.
        int LevelDiffNum = int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.RandomAirdropGradeDifference));
        int Level = UserFileData.GetInstance().GetIntForKey("MaxGunNow") - LevelDiffNum;
        if (Level <= 0)
        {
            Level = 1;
        }
        switch (Type)
        {
            case 0:
                level = Level;
                RewardText.text = TextCsvDate.Getinstance().TextValue("80058");
                break;
            case 1:
                RewardCoin = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Level, (int)DateManager.TagOgGunDate.Coin));
                RewardText.text = TextCsvDate.Getinstance().TextValue("80059");
                break;
            case 2:
                // The diamond reward is one fifth of that level's diamond value, truncated by the
                // int cast. For example, "23" gives 4.6, which becomes 4.
                RewardCoin = (int)(decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Level, (int)DateManager.TagOgGunDate.Diamonds)) / 5);
                RewardText.text = TextCsvDate.Getinstance().TextValue("80060");
                break;
        }
    }
    private void GetRewardEvent()
    {
        GameObject effb = null;
        switch (Type)
        {
            case 0:
                // Rechecked at payout time. When it is false, a tip (text 80013) is shown instead
                // of granting the gun.
                if (DateManager.GetInstance.IsHaveNull() == true)
                {
                    DateManager.GetInstance.insertList(level);
                    Messenger.Broadcast("UpdateGunShow");
                }
                else
                {
                    UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                    TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80013"));
                }
                break;
            case 1:
                // Coins are stored as a decimal string, so the value is parsed, added to and
                // written back as a string.
                UserFileData.GetInstance().SetStringForKey("CoinNumNow", (decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")) + RewardCoin) + "");
                Messenger.Broadcast("ChangeCoin");
                effb = FactoryManager.assetFactory.EffectGet("Effect_jinbi");
                break;
            case 2:
                DateManager.GetInstance.SetDiamonds(RewardCoin + "");
                Messenger.Broadcast("ChangeDiamonds");
                effb = FactoryManager.assetFactory.EffectGet("Effect_zuanshi");
                break;
        }
        // Unity's bool conversion on the object; effb stays null for the gun case, so no effect is
        // placed.
        if (effb)
        {
            effb.transform.position = new Vector3(0, 0, 0);
        }
        UIManager.GetInstance().CloseUIForms("MaterialBox");
        Messenger.Broadcast("ShowModel");
    }
}
