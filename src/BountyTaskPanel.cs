/*
 * Popup that lists bounty tasks in a recycled scroll view. Awake registers the panel as a
 * back-closable popup and wires the close and next-page buttons. Closing broadcasts ShowModel,
 * closes the form named TaskPanel and then broadcasts UpdateMainPanel so the main panel can
 * refresh.
 */
using UnityEngine;
using GameFrameWork;
using SimpleJSON;
using DG.Tweening;
using UnityEngine.UI;

public class BountyTaskPanel : BaseUIForm
{


    private Button CloseBut;
    private Button But_NextPage;
    private UIWarpContent Careermainscroll;
    private int DailyLenth;
    private RectTransform TransRect;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        CloseBut = GameTool.GetTheChildComponent<Button>(gameObject, "return");
        But_NextPage = GameTool.GetTheChildComponent<Button>(gameObject, "But_NextPage");
        Careermainscroll = GameTool.GetTheChildComponent<UIWarpContent>(gameObject, "Careermainscroll");
        TransRect = Careermainscroll.GetComponent<RectTransform>();
        CloseBut.onClick.AddListener(ClosePanel);
        But_NextPage.onClick.AddListener(PageNext);
    }
    public override void Display()
    {
        base.Display();
    }
    void ClosePanel()
    {
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("TaskPanel");
        Messenger.Broadcast("UpdateMainPanel");
    }
    void PageNext()
    {
        Careermainscroll.SetScrollActionTo(true);
    }
    void TaskShow()
    {
        DailyLenth = 5;
        ListSort();
        // Cells span the scroll view's full width. Their height is a sixth of the view's height
        // minus 30, which makes room for the 30-unit vertical spacing; e.g. a 900-high view gives
        // 120-high cells.
        Careermainscroll.cellWidth = TransRect.rect.width;
        Careermainscroll.cellHeight = (TransRect.rect.height / 6) - 30;
        Careermainscroll.cellWidthSpace = 0;
        Careermainscroll.cellHeightSpace = 30;
        Careermainscroll.Init(DailyLenth, 0);
    }
    void ListSort()
    {
    }
}
