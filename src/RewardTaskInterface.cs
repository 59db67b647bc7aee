/*
 * Shows the reward-task list in a UIWarpContent scroll view. Awake finds the children, sets the
 * title from text entry "80087", and wires the close and next-page buttons. Every Display resizes
 * the cells to the scroll view's current rect and reads the task count. The list itself is
 * initialised only on the first Display.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class RewardTaskInterface : BaseUIForm
{
    Text Tittle;
    Button CloseBut, NextBut;
    UIWarpContent Rewardmainscroll;
    private RectTransform TransRect;
    List<int> TaskList;
    bool IsOPenTask;
    private int length;

    public override void Display()
    {
        base.Display();
        showTask();
    }
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        Tittle = GameTool.GetTheChildComponent<Text>(gameObject, "Tittle");
        CloseBut = GameTool.GetTheChildComponent<Button>(gameObject, "return");
        NextBut = GameTool.GetTheChildComponent<Button>(gameObject, "But_NextPage");
        Rewardmainscroll = GameTool.GetTheChildComponent<UIWarpContent>(gameObject, "Rewardmainscroll");
        TransRect = Rewardmainscroll.GetComponent<RectTransform>();
        Tittle.text = TextCsvDate.Getinstance().TextValue("80087");
        CloseBut.onClick.AddListener(delegate
        {
            UIManager.GetInstance().CloseUIForms("RewardTaskInterface");
        });
        NextBut.onClick.AddListener(delegate
        {
            Rewardmainscroll.SetScrollActionTo(true);
        });
    }
    void showTask()
    {
        Rewardmainscroll.cellWidth = TransRect.rect.width;
        // Six rows fill the view: with a 900-high rect each cell is 900/6 − 30 = 120, and with the
        // 30 spacing each row takes 150, so six rows use 900.
        Rewardmainscroll.cellHeight = TransRect.rect.height / 6-30.0f;
        Rewardmainscroll.cellWidthSpace = 0;
        Rewardmainscroll.cellHeightSpace = 30.0f;
        // The count is read on every Display, but Init below uses it only on the first pass.
        length = RewardTaskDate.GetInstance().TaskLength();
        // IsOPenTask keeps Init from running again when the panel is reopened.
        if (!IsOPenTask)
        {            
            IsOPenTask = true;                                     
            Rewardmainscroll.Init(length, 0);
        }
    }
}
