/*
 * A diamond store row. InitItem reads the entry for its list index from DiamondStoreread, shows
 * the description and price, and rebinds the buy button. ClickEvent subtracts the price from the
 * stored diamond text through StringArithmetic. On success, type 1 adds coins equal to
 * ReturnPerSecond times amount, and other types set a buff flag and a finish time amount later
 * than now. The new diamond balance is then saved and refresh messages are broadcast.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondStoreItem : MonoBehaviour
{
    Text Detial;
    Button getBut;
    Text getButText;
    /// <summary>
    /// Child lookups run once, on the first InitItem.
    /// </summary>
    bool IsGetCom;
    UIWarpContentItem TransformGetCom;
    DiamondStoreIte DiamondStoreIte;
    public void InitItem()
        { 
        if(!IsGetCom)
        {
            getCom();
        }
         // The entry comes from the list index, so a reused item shows whichever entry it is bound
         // to.
         DiamondStoreIte = DiamondStoreread.getInstance().getValue(TransformGetCom.Index);
        Detial.text = DiamondStoreIte.tradeDescription;
        getButText.text = DiamondStoreIte.price + "";
        // Clearing listeners first keeps a reused row from buying several times per click.
        getBut.onClick.RemoveAllListeners();
        getBut.onClick.AddListener(ClickEvent);
    }

    void ClickEvent()
    {
        string DiamondsNumNow = GameFrameWork.UserFileData.GetInstance().GetStringForKey("DiamondsNumNow");
        // Only when this returns true is result stored as the new diamond balance. Otherwise the
        // failure tip shows and nothing changes.
        if (StringArithmetic.GetInstance().SubtractionString(DiamondStoreIte.price + "", DiamondsNumNow, out string result))
        {
            if (DiamondStoreIte.type == 1)
            {
                GameFrameWork.Messenger.Broadcast<string>("ShowTipEvent", "80082");
                // Coins added are ReturnPerSecond times amount, for example "40" × 600 = 24000,
                // added to CoinNumNow as text.
                string GetCashTotal = StringArithmetic.GetInstance().multipy(GameFrameWork.UserFileData.GetInstance().GetStringForKey("ReturnPerSecond"), DiamondStoreIte.amount + "");
                string TotalCoin = StringArithmetic.GetInstance().AddString(GetCashTotal, GameFrameWork.UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
                GameFrameWork.UserFileData.GetInstance().SetStringForKey("CoinNumNow", TotalCoin);
            }
            else
            {
                GameFrameWork.UserFileData.GetInstance().SetBoolForKey("DiamondStoreType_"+DiamondStoreIte.type,true);
                // Finish time is getUtcNow plus amount: 1000 + 300 stores "1300" under
                // "BuffFinishTime" followed by the type.
                GameFrameWork.UserFileData.GetInstance().SetStringForKey("BuffFinishTime" + DiamondStoreIte.type,
                    (TimeMag.GetInstance.getUtcNow() + DiamondStoreIte.amount) + "");
                GameFrameWork.Messenger.Broadcast<string>("ShowTipEvent", "80082");
            }
            GameFrameWork.UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", result);
            GameFrameWork.Messenger.Broadcast("ChangeCoin");
            GameFrameWork.Messenger.Broadcast("ChangeDiamonds");
            GameFrameWork.Messenger.Broadcast("shopCoinChange");
        }
        else
        {
            GameFrameWork.Messenger.Broadcast<string>("ShowTipEvent", "80081");
        }
    }

    void getCom()
    {
        IsGetCom = true;
        Detial = GameTool.GetTheChildComponent<Text>(this.gameObject, "Detial");
        getBut = GameTool.GetTheChildComponent<Button>(this.gameObject, "GetBut");
        getButText = GameTool.GetTheChildComponent<Text>(getBut.gameObject, "Text");
        TransformGetCom = transform.GetComponent<UIWarpContentItem>();
        
    }
}
