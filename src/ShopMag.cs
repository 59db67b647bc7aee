/*
 * Shows a gun shop pop-up with coin and diamond balances. Every Display reads the player's
 * "MaxGunNow" gun and parses field 16 of that gun's data into MaxCanBuy. The first Display finds
 * the controls, sizes the cells, wires the buttons and shows the balances. Every Display then
 * initialises the scroll list with the full gun count. The "shopCoinChange" message redraws the
 * balances. The Return button broadcasts update messages, closes the form and destroys the list's
 * children.
 */
using System.Collections.Generic;
using GameFrameWork;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ShopMag : BaseUIForm
{
    UIWarpContent warpCenter;
    private Transform Content;

    /// <summary>
    /// 是否第一次打开本界面
    /// </summary>
    private bool isFirstOpenThis = false;//Is it the first time you open this interface

    private Button ReturnBut, NextPageBut;
    public Sprite CoinIm, Diamonds;//List the icon of 1 Gold Coin and 1 Diamond
    /// <summary>
    /// Refreshed on every Display from the current max gun's data.
    /// </summary>
    public int MaxCanBuy;
    private CanvasGroup Tipstext;
    private Text CoinNum, DiamondsNum;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        Messenger.AddListener("shopCoinChange", ShowCoin);
    }
    private RectTransform TransRect;
    public override void Display()
    {
        base.Display();
        string BigNUm= DateManager.GetInstance.SomeGunsSomeDate(UserFileData.GetInstance().GetIntForKey("MaxGunNow"), (int)DateManager.TagOgGunDate.QuickBuyLevel);
        // int.Parse throws a FormatException if the looked-up value is not a plain integer.
        MaxCanBuy = int.Parse(BigNUm);
        if (!isFirstOpenThis)
        {
            isFirstOpenThis = true;
            // Clicking the panel root only shows the model and closes the form; unlike Return, it
            // neither broadcasts the update messages nor clears the list.
            transform.GetComponent<Button>().onClick.AddListener(delegate
            {
                Messenger.Broadcast("ShowModel");
                UIManager.GetInstance().CloseUIForms("ShopPanel");
            });
            warpCenter = transform.GetComponentInChildren<UIWarpContent>();
            Content = warpCenter.content;
            Tipstext = transform.Find("BG/Tips").GetComponent<CanvasGroup>();
            CoinNum = GameTool.GetTheChildComponent<Text>(gameObject, "CoinNum");
            DiamondsNum = GameTool.GetTheChildComponent<Text>(gameObject, "DiamondsNum");
            TransRect = warpCenter.transform.GetComponent<RectTransform>();
            warpCenter.cellWidth = TransRect.rect.width;
            // With an 800-high rect, each cell is 800/4 − 20 = 180 and there is no spacing, so
            // four cells take 720 of the 800.
            warpCenter.cellHeight = TransRect.rect.height / 4 - 20f;
            warpCenter.cellWidthSpace = 0.0f;
            warpCenter.cellHeightSpace = 0.0f;
            ReturnBut = GameTool.GetTheChildComponent<Button>(gameObject, "Return");
            NextPageBut = GameTool.GetTheChildComponent<Button>(gameObject, "NextPage");
            ReturnBut.onClick.AddListener(delegate
            {
                UpdateShow();
                Messenger.Broadcast("ShowModel");
                Messenger.Broadcast("Shopopenis");
                UIManager.GetInstance().CloseUIForms("ShopPanel");
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // the loop and every child is visited.
                for (int i = 0; i < Content.childCount; i++)
                {
                    Destroy(Content.GetChild(i).gameObject);
                }
            });
            NextPageBut.onClick.AddListener(NextPage);
            ShowCoin();
        }

        int TheBagLenth = DateManager.GetInstance.LenthGun();
        // viewCount and the item count are both set to the number of guns, and the list is rebuilt
        // from index 0 on every Display.
        warpCenter.viewCount = TheBagLenth;
        warpCenter.Init(TheBagLenth, 0);
        UserFileData.GetInstance().GetIntForKey("MaxGunNow");
    }

    public override void Hiding()
    {
        base.Hiding();
    }
    void NextPage()
    {
        warpCenter.SetScrollActionTo(true);
    }
    public void UpdateShow()
    {
        Messenger.Broadcast("UpdateGunShow");
    }
    /// <summary>
    /// Needs Tipstext, which is only looked up on the first Display. The tip fades in over 0.2 s,
    /// holds for 0.5 s and fades out over 0.3 s before it is hidden.
    /// </summary>
    public void ShowTextTips(string tips)
    {
        Tipstext.gameObject.GetComponent<Text>().text = tips;
        Tipstext.alpha = 0;
        Tipstext.gameObject.SetActive(true);
        DOTween.Sequence().Append(Tipstext.DOFade(1, 0.2f)).AppendInterval(0.5f).Append(Tipstext.DOFade(0, 0.3f)).OnComplete(delegate { Tipstext.gameObject.SetActive(false); });
    }
    private void ShowCoin()
    {
        // Balances are stored as strings and parsed as decimal, so an empty or non-numeric saved
        // value makes decimal.Parse throw before anything is shown.
        CoinNum.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), 2);
        DiamondsNum.text = DateManager.GetInstance.DiamondsNum(decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")), 2);
    }
}
