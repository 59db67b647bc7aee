/*
 * Fills the top bar's coin, coin-per-second, diamond, level and stamina texts from the saved
 * values in UserFileData. It registers Messenger listeners that refresh each text when its message
 * arrives. Every second, Update counts down the time left until the next stamina point, measured
 * from the saved PhysicalTime, and shows it as mm:ss. Clicking the stamina button opens the
 * stamina form and broadcasts CloseModel.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class TopDateSet : MonoBehaviour
{
    private Text CoinText;
    private Text Diamonds;
    private Text LevelText;
    private Text PhyscialText;
    private Text PhysicalStrengthTime;
    private Button PhysicalStrength;
    private Text SpeedCoinText;

    private float TimeAll;

    private int RecoveryTime;

    void Awake()
    {

        // int.Parse throws unless the config cell is a whole number. The value is the recovery
        // period that Update counts down from.
        RecoveryTime = int.Parse((ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.PointPhysicalRecoveryTime)));
        // Each Text is reached by its child names. Find returns null if the named grandchild is
        // absent, and the GetComponent call on it then throws.
        LevelText = GameTool.GetTheChildComponent<RectTransform>(gameObject, "NowMaxLevelText").Find("Text").GetComponent<Text>();
        CoinText = GameTool.GetTheChildComponent<RectTransform>(gameObject, "CoinBG").Find("CoinNum")
            .GetComponent<Text>();
        SpeedCoinText = GameTool.GetTheChildComponent<RectTransform>(gameObject, "CoinBG").Find("ReturnPerSecond")
            .GetComponent<Text>();
        Diamonds = GameTool.GetTheChildComponent<RectTransform>(gameObject, "DiamondsBG").Find("DiamondsNum")
            .GetComponent<Text>();
        PhyscialText = GameTool.GetTheChildComponent<RectTransform>(gameObject, "PhysicalStrength")
           .Find("PhysicalStrengthNum").GetComponent<Text>();
        // Coin and diamond counts are stored as strings and parsed as decimal, which throws
        // FormatException if the saved value is not numeric.
        CoinText.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), 2);
        SpeedCoinText.text = "+" + DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("ReturnPerSecond")), 1)+"/秒";
        Diamonds.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")), 2);
        LevelText.text = UserFileData.GetInstance().GetIntForKey("MaxGunNow").ToString();
        // The cap shown is a fixed 30 in the text, not a value read from config.
        PhyscialText.text = UserFileData.GetInstance().GetIntForKey("PhysicalStrength") + "/30";
        PhysicalStrength = GameTool.GetTheChildComponent<Button>(gameObject, "PhysicalStrength");
        PhysicalStrengthTime= GameTool.GetTheChildComponent<Text>(PhysicalStrength.gameObject, "PhysicalStrengthTime");
        // Each listener only rereads its saved value and rewrites one Text; the listeners capture
        // this component's fields.
        Messenger.AddListener("ChangeCoin", delegate
        {
            CoinText.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), 2);
        });
        Messenger.AddListener("SpeedCoin", delegate
        {
            SpeedCoinText.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("ReturnPerSecond")), 1)+"/秒";
        });
        Messenger.AddListener("ChangeDiamonds", delegate
        {
            Diamonds.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")), 2);
        });
        Messenger.AddListener("ChangeLevel", delegate
        {
            LevelText.text = UserFileData.GetInstance().GetIntForKey("MaxGunNow").ToString();
        });
        Messenger.AddListener("ChangePhyscial", delegate
        {
            PhyscialText.text = UserFileData.GetInstance().GetIntForKey("PhysicalStrength") + "/30";
        });
        
        Messenger.AddListener("CloseChangePhyscialTime", delegate
        {
            PhysicalStrengthTime.gameObject.SetActive(false);
        });
        Messenger.AddListener("OpenChangePhyScial", delegate
        {
            PhysicalStrengthTime.gameObject.SetActive(true);
        });
        PhysicalStrength.onClick.AddListener(() =>
        {
            UIManager.GetInstance().ShowUIForms("PhysicalInterface", "uilayer_1");
            Messenger.Broadcast("CloseModel");
        });
    }


    void Update()
    {
        // Accumulates frame time and runs the check at most once per second. TimeAll is reset to
        // 0, so any fraction over one second is dropped.
        TimeAll += Time.deltaTime;
        if (TimeAll >= 1)
        {
            var timeNow = TimeMag.GetInstance.getUtcNow();
            var OldTime = long.Parse(GameFrameWork.UserFileData.GetInstance().GetStringForKey("PhysicalTime"));
            // Seconds left equal the recovery period minus the time since the saved PhysicalTime.
            // For example, a period of 300 with a save 120 seconds ago gives 180, shown as
            // "03:00".
            var diff = RecoveryTime - (int)(timeNow - OldTime);
            ShowPhysicalStrengthTime(diff);
            TimeAll = 0;
        }
    }
    /// <summary>
    /// 显示自动合成时间文本
    /// </summary>
    private void ShowPhysicalStrengthTime(int SecondsLeft)
    {
        // Minutes within the hour, so the text reads mm:ss. Example:
        // 225 gives 3 and 45, shown "03:45".
        int Minute = (SecondsLeft % 3600) / 60;
        int Second = (SecondsLeft % 3600) % 60;
        // Whole hours are dropped, so 3725 seconds shows "02:05".
        PhysicalStrengthTime.text = Weishu(Minute) + ":" + Weishu(Second);
    }

    /// <summary>
    /// Pads to two digits: 7 gives "07", and 12 stays "12".
    /// </summary>
    private string Weishu(int num)
    {
        string NewNum = num.ToString();
        if (num < 10)
        {
            NewNum = "0" + num;
        }
        return NewNum;
    }
}
