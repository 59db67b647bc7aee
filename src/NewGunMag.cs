/*
 * Shows a pop-up for the player's current highest gun level with its name and level, and offers a
 * configured diamond reward through a rewarded ad. Display reads "MaxGunNow" and the gun data each
 * time it opens and broadcasts "NewGunModelShow", which ClosePanel balances with
 * "NewGunModelClose". The GetReward handler calls ClosePanel right after requesting the ad, so the
 * panel closes without waiting for the callback that grants the diamonds.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NewGunMag : BaseUIForm
{
    /// <summary>
    /// Makes sure the endless pulse sequence is created once, so repeated Displays don't stack more
    /// loops.
    /// </summary>
    private bool isFirstIn = true;
    private RawImage GunImg;
    private Text NameText;
    private Text LevelText;
    private Image RewardIcon;
    private Text RewardNumText;
    private Button GetReward;
    private Button ReturnBut;
    private Text levelname;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;


        GameObject NewGunModel = gameObject;
        GunImg = GameTool.GetTheChildComponent<RawImage>(NewGunModel, "GunImg");
        NameText = GameTool.GetTheChildComponent<Text>(NewGunModel, "Name");
        LevelText = GameTool.GetTheChildComponent<Text>(NewGunModel, "LevelText");
        RewardIcon = GameTool.GetTheChildComponent<Image>(NewGunModel, "RewrdIcon");
        RewardNumText = GameTool.GetTheChildComponent<Text>(NewGunModel, "RewardNum");
        GetReward = GameTool.GetTheChildComponent<Button>(NewGunModel, "GetReward");
        ReturnBut = GameTool.GetTheChildComponent<Button>(NewGunModel, "Return");

        levelname = GameTool.GetTheChildComponent<Text>(gameObject, "LevelTittle");
        levelname.text = TextCsvDate.Getinstance().TextValue("80062");

        GetReward.onClick.AddListener(() =>
        {
            StatisticalEvents.GetInstance().EventCall("GemstoneAcquisition");
            ADSSdkManager.Instance.ShowRewardAd(delegate
            {
                Messenger.Broadcast("WatchVideoThisDay");
                decimal Diamonds = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
                // Passes the configured FirstGetGunGetDiamond value, as a string, to SetDiamonds,
                // then tells listeners the diamond count changed.
                DateManager.GetInstance.SetDiamonds(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.FirstGetGunGetDiamond));
                Messenger.Broadcast("ChangeDiamonds");
            });
            ClosePanel();
        });

        ReturnBut.onClick.AddListener(ClosePanel);
    }
    public override void Display()
    {
        base.Display();
        int MaxGunLevel = UserFileData.GetInstance().GetIntForKey("MaxGunNow");
        string spiteName = DateManager.GetInstance.SomeGunsSomeDate(MaxGunLevel, (int)DateManager.TagOgGunDate.Icon);
        NameText.text = DateManager.GetInstance.SomeGunsSomeDate(MaxGunLevel, (int)DateManager.TagOgGunDate.Name);
        LevelText.text = MaxGunLevel + "";
        RewardIcon.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
        // The reward label is the configured amount with an "x" prefix, for example "x50".
        RewardNumText.text = "x" + ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.FirstGetGunGetDiamond);
        Messenger.Broadcast("NewGunModelShow");
        if (isFirstIn)
        {
            isFirstIn = false;
            // Same pulse as the other pop-ups: grow to 1.1, shrink back during a 1s interval, and
            // loop forever.
            DOTween.Sequence().
        Append(GetReward.transform.DOScale(1.1f, 0.5f))
        .AppendCallback(() =>
        {
            GetReward.transform.DOScale(1f, 0.5f);

        }).AppendInterval(1f).SetLoops(-1);

        }
    }
    void ClosePanel()
    {
        UIManager.GetInstance().CloseUIForms("NewGun");
        Messenger.Broadcast("ShowModel");

        // "ShowModel" is sent before "NewGunModelClose", after the form has been closed.
        Messenger.Broadcast("NewGunModelClose");
    }
}
