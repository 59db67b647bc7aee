/*
 * Shows the daily gift list as a pop-up built on a UIWarpContent. The first Display caches the
 * widgets, sizes the cells and subscribes UpdateItem to the UpdateDailyGigtItem message; every
 * Display re-initialises the list with the current gift count. ClosePanel destroys the list's
 * child items before closing and asking the main panel to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;
public class DailyGiftMag : BaseUIForm
{
    private UIWarpContent UIWarpCententDailyGife;
    private Button ReturnBut;
    private RectTransform TransRect;
    private bool isFirst;
    public override void Display()
    {
        base.Display();
        Messenger.Broadcast("CloseModel");
        if (!isFirst)
        {
            isFirst = true;
            UIWarpCententDailyGife = GameTool.GetTheChildComponent<UIWarpContent>(gameObject, "DailyGiftWarp");
            ReturnBut = GameTool.GetTheChildComponent<Button>(gameObject, "return");
            ReturnBut.onClick.AddListener(ClosePanel);
            TransRect = UIWarpCententDailyGife.GetComponent<RectTransform>();
            UIWarpCententDailyGife.cellWidth = TransRect.rect.width;
            // Cell height is a fifth of the area minus the 30-unit gap, so five rows with their
            // gaps fill it; a 1000-high area gives 170-high cells.
            UIWarpCententDailyGife.cellHeight = TransRect.rect.height / 5 - 30f;
            UIWarpCententDailyGife.cellWidthSpace = 0;
            UIWarpCententDailyGife.cellHeightSpace = 30;
            Messenger.AddListener("UpdateDailyGigtItem", new MsgCallback(UpdateItem));
        }
        UIWarpCententDailyGife.Init(DailyGift.GetInstance().LenthList());
    }
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
    }

    private void ClosePanel()
    {

        for (int i = 0; i < UIWarpCententDailyGife.content.childCount; i++)
        {
            Destroy(UIWarpCententDailyGife.content.GetChild(i).gameObject);
        }
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("DailyGift");
        Messenger.Broadcast("UpdateMainPanel");
    }
    private void UpdateItem()
    {
        for (int i = 0; i < UIWarpCententDailyGife.content.childCount; i++)
        {
            // Each child item redraws itself through ShowItem when the message arrives.
            UIWarpCententDailyGife.content.GetChild(i).GetComponent<DailyGifeItem>().ShowItem();
        }
    }
}
