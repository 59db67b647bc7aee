/*
 * Popup tip. Awake stores the instance in a static field, Display finds the background and text
 * once and moves the panel to the world origin, and ShowText sets the message, floats the panel up
 * and then closes the "TipsPanel" form.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class TipMag : BaseUIForm
{
    public static TipMag Instance;
    private Image BgImg;
    private Text TipText;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        // Overwritten by each Awake, so it points to the most recently awakened TipMag.
        Instance = this;
    }
    private void Init()
    {
        if (!BgImg)//找到组件
        {
            BgImg = GameTool.GetTheChildComponent<Image>(gameObject, "Bg");
            TipText = GameTool.GetTheChildComponent<Text>(gameObject, "Tip");
        }
    }
    public override void Display()
    {
        base.Display();
        Init();
        transform.position = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Needs Display to have run Init first, or TipText is null. The callback only starts the 1 s
    /// return move, so OnComplete closes the form right after the 1 s rise.
    /// </summary>
    public void ShowText(string TextStr)
    {
        TipText.text = TextStr;
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalMoveY(100, 1)).AppendCallback(() =>
        {
            transform.DOLocalMoveY(0, 1);
        }).OnComplete(() =>
        {
            UIManager.GetInstance().CloseUIForms("TipsPanel");
        });
    }
}
