/*
 * Drives the main synthesis screen. On first display it reads saved coin, diamond and level
 * values, finds its texts and buttons, and routes the two mode buttons to the sibling
 * MainScenceMainPanel and the other buttons to UIManager forms. Each display snaps the panel back
 * to its rest position and shows the saved highest gun level. After that, Update copies the coin,
 * diamond, income and model-name texts from MainScenceMainPanel about once a second. The two tween
 * methods slide the panel up by its own height or back to zero.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class SynthesisPanel : BaseUIForm
{
    private decimal CurrentCoin;//当前拥有金币
    private decimal CurrentDiamonds;//当前拥有钻石
    private int LevelNumNow;
    private Text maxLevelText;

    //金额
    Text NowCoinNumText;//金币
    Text ReturnPerSecondText;//每秒自动产出
    //文字资源
    Text DiamondsNum;//钻石数

    //按钮
    Button InfinitePatterns;//无尽模式
    Button GeneralModel;//普通模式
    //记录
    Text RecordOfInfinitePatterns;//无尽模式记录
    Text RecordOfGeneralModel;//普通模式记录

    Button ChoseBut;
    Text ModelNameText;
    private Button But_Ranking;
    private Button But_SignIn;
    private Button But_Task;
    /// <summary>
    /// Guards the one-time lookups and listener wiring against repeat displays.
    /// </summary>
    bool IsfirstOpen;

    MainScenceMainPanel mainScencePanel;
    private Transform TheSecondHalf;
    private Transform TheFirstHalf;
    float movelenth;
    public override void Display()
    {
        base.Display();
        if (!IsfirstOpen)
        {
            IsfirstOpen = true;
            var thisSelf = this.gameObject;

            // decimal.Parse throws if the stored string is null, empty or not numeric, so
            // "CoinNumNow" and "DiamondsNumNow" must already hold number text at first display.
            CurrentCoin = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));//当前拥有金币
            CurrentDiamonds = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));//当前拥有钻石
            LevelNumNow = UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel");
            maxLevelText = GameTool.GetTheChildComponent<Image>(thisSelf, "NowMaxLevelText").GetComponentInChildren<Text>();

            var MoneyBG = GameTool.GetTheChildComponent<Image>(thisSelf, "CoinBG").gameObject; ;


            NowCoinNumText = GameTool.GetTheChildComponent<Text>(MoneyBG, "CoinNum");
            ReturnPerSecondText = GameTool.GetTheChildComponent<Text>(thisSelf, "ReturnPerSecond");


            DiamondsNum = GameTool.GetTheChildComponent<Text>(thisSelf, "DiamondsNum");
            InfinitePatterns = GameTool.GetTheChildComponent<Button>(thisSelf, "InfinitePatterns");
            GeneralModel = GameTool.GetTheChildComponent<Button>(thisSelf, "GeneralModel");
            RecordOfInfinitePatterns = GameTool.GetTheChildComponent<Text>(InfinitePatterns.gameObject, "Record");
            RecordOfGeneralModel = GameTool.GetTheChildComponent<Text>(GeneralModel.gameObject, "Record");
            TheSecondHalf = GameTool.GetTheChildComponent<Transform>(thisSelf, "TheSecondHalf");
            TheFirstHalf = GameTool.GetTheChildComponent<Transform>(thisSelf, "TheFirstHalf");

            But_Ranking = GameTool.GetTheChildComponent<Button>(thisSelf, "Ranking");
            But_SignIn = GameTool.GetTheChildComponent<Button>(thisSelf, "SignIn");
            But_Task = GameTool.GetTheChildComponent<Button>(thisSelf, "Task");

            ChoseBut = GameTool.GetTheChildComponent<Button>(thisSelf, "Chose");
            ModelNameText = GameTool.GetTheChildComponent<Text>(thisSelf, "ModelName");
            // Searched under this panel's parent; GetComponentInChildren skips inactive objects,
            // so this can come back null, and Update retries the lookup.
            mainScencePanel = transform.parent.GetComponentInChildren<MainScenceMainPanel>();
            InfinitePatterns.onClick.AddListener(() =>
            {
                mainScencePanel.ThingOfInfinitePatterns();
            });
            GeneralModel.onClick.AddListener(() =>
            {
                mainScencePanel.ThingOfGeneralModel();
            });
            ChoseBut.onClick.AddListener(() =>
            {
                // "CloseModel" is broadcast before the "ChoseOtherGuns" form opens on "uilayer_1".
                Messenger.Broadcast("CloseModel");
                UIManager.GetInstance().ShowUIForms("ChoseOtherGuns", "uilayer_1");
            });
            // The slide distance is the panel's own rect height, read once at first display; for
            // example, a rect 1920 high makes CloseThisTween move to local Y 1920.
            movelenth = transform.GetComponent<RectTransform>().rect.height;
            But_SignIn.onClick.AddListener(() =>
            {
                UIManager.GetInstance().ShowUIForms("Checkin", "uilayer_1");
            });
            But_Task.onClick.AddListener(() =>
            {
                UIManager.GetInstance().ShowUIForms("TaskPanel", "uilayer_1");
            });
        }

        // Reset on every display, undoing any offset left by CloseThisTween.
        transform.localPosition = Vector3.zero;
        shoeGun();
    }
    public void shoeGun()
    {
        // Appending "" turns the stored int into text, e.g. 12 becomes "12".
        maxLevelText.text = UserFileData.GetInstance().GetIntForKey("MaxGunNow") + "";
    }
    public void CloseThisTween()
    {
        // The sequence holds only a callback that starts a 0.5 s move and does not wait for it, so
        // the sequence completes at once and the move runs on its own.
        var sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            transform.DOLocalMoveY(movelenth, 0.5f);
        }).OnComplete(() =>
        {
        });
    }
    public void OpenThisTween()
    {
        var sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            transform.DOLocalMoveY(0, 0.5f);
        }).OnComplete(() =>
        {
        });
    }
    /// <summary>
    /// Starts at 1, so the first Update that finds the sibling panel already exceeds 1 and copies
    /// the texts at once rather than a second later.
    /// </summary>
    float timeDetal = 1;
    private void Update()
    {
        timeDetal += Time.deltaTime;
        // Unity's null check: if the sibling panel is missing or destroyed, look it up again and
        // skip the copy this frame.
        if (!mainScencePanel)
        {
            mainScencePanel = transform.parent.GetComponentInChildren<MainScenceMainPanel>();
            return;
        }
        // Throttle: at 60 fps deltaTime is about 0.0167, so the copy runs about every 61 frames.
        // Resetting to 0 instead of subtracting 1 drops the leftover time.
        if (timeDetal > 1)
        {
            timeDetal = 0;
            NowCoinNumText.text = mainScencePanel.NowCoinNumText.text;
            DiamondsNum.text = mainScencePanel.DiamondsNum.text;
            ReturnPerSecondText.text = mainScencePanel.ReturnPerSecondText.text;
            ModelNameText.text = mainScencePanel.ModelNameText.text;
        }
    }
}
