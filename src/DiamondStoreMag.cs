/*
 * Shows the diamond store popup with the player's coin and diamond balances above a scrolling
 * list. Awake sets the popup behaviour, caches the two balance labels and subscribes ShowCoin to
 * "shopCoinChange" so the balances refresh when that message is broadcast. Start then wires the
 * close button, sizes the list cells from the viewport and fills the list with the count from
 * DiamondStoreread.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiamondStoreMag : BaseUIForm {


	private Button CloseBut;

	private UIWarpContent UIWarpContent;

	private Text CoinNum, DiamondsNum;

	private void Awake () {
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
		CurrentUIType.UI_IsCanBack = true;
		CoinNum = GameTool.GetTheChildComponent<Text> (gameObject, "CoinNum");
		DiamondsNum = GameTool.GetTheChildComponent<Text> (gameObject, "DiamondsNum");
		Messenger.AddListener("shopCoinChange", ShowCoin);
	}


	void Start () {
        getComment();
        ShowCoin();
       
    }
	public override void Display () {
		base.Display ();
	}

    private void getComment() {
        CloseBut = GameTool.GetTheChildComponent<Button>(gameObject, "CloseBut");
        UIWarpContent = GameTool.GetTheChildComponent<UIWarpContent>(gameObject, "DiamondShopmainscroll");

        // The number of list entries comes from DiamondStoreread, and it is passed to
        // UIWarpContent.Init below.
        int Lenth = DiamondStoreread.getInstance().getValue();
        var arc = UIWarpContent.GetComponent<RectTransform>();
        CloseBut.onClick.AddListener(delegate ()
        {
            UIManager.GetInstance().CloseUIForms("DiamondStorePanel");
        });
        UIWarpContent.cellWidth = arc.rect.width;
        // Each cell is a quarter of the viewport height minus the 40 used as row spacing, so four
        // rows fill the view: an 800-high viewport gives 160-high cells, and 160 + 40 = 200 per
        // row, times 4 = 800.
        UIWarpContent.cellHeight = arc.rect.height/4-40;
        UIWarpContent.cellWidthSpace = 0;
        UIWarpContent.cellHeightSpace = 40;
        UIWarpContent.Init(Lenth, 0);
    }
    
    /// <summary>
    /// 显示界面信息
    /// </summary>
    void ShowCoin()
    {
        // Balances are stored as strings and parsed with decimal.Parse, which throws if the stored
        // text is not a valid number.
        CoinNum.text = DateManager.GetInstance.ChangeCompany(decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow")), 2);
        DiamondsNum.text = DateManager.GetInstance.DiamondsNum(decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")),2);
    }


}
