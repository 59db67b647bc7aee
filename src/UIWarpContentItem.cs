/*
 * Marks one pooled list view: assigning Index moves the view to its slot through the owning
 * UIWarpContent, then refreshes its contents with the display component chosen by the scroll
 * object's name and runs the onInitializeItem callback. Negative indices only move the view; they
 * mark it as pooled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWarpContentItem : MonoBehaviour
{
    //当子对象被删除
    void OnDestroy()
    {
        warpContent = null;
    }

    private int index;
    private UIWarpContent warpContent;

    public UIWarpContent WarpContent
    {
        get
        {
            return warpContent;
        }
        set
        {
            warpContent = value;
        }
    }

    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            // The owner is found three parents up, from item to content to viewport to the
            // ScrollRect object; the hierarchy must keep that depth or this returns the wrong
            // object.
            manager = transform.parent.parent.parent.GetComponent<UIWarpContent>();

            index = value;

            transform.localPosition = warpContent.getLocalPositionByIndex(index);

            // Pooled views (-1) are placed but not refreshed and get no callback.
            if (index < 0)
                return;

            // The scroll object's name selects which display component refreshes this view; each
            // one is read from the item with GetComponent and must exist on the prefab.
            if (manager.transform.name == "Shopmainscroll")
            {
                transform.GetComponent<NewShopItemScripts>().ShowShopItem();
            }
            if (manager.transform.name == "Careermainscroll")
            {
                transform.GetComponent<achievementItem>().ShowThisItem();
            }
            if (manager.transform.name == "Dailymainscroll")
            {
                transform.GetComponent<TaskItem>().ShowThisItem();
            }
            if (manager.transform.name == "mainscroll")
            {
                transform.GetComponent<ChoseOtherItem>().SetDate();
            }

            if (manager.transform.name == "DailyGiftWarp")
            {
                transform.GetComponent<DailyGifeItem>().ShowItem();
            }

            if (manager.transform.name == "Rewardmainscroll")
        {
                transform.GetComponent<RewardTaskItem>().ShowThisItem();
        }
            if (manager.transform.name == "DiamondShopmainscroll")
            {
                transform.GetComponent<DiamondStoreItem>().InitItem();
            }

            // The view's GameObject is named after its data index.
            gameObject.name = index < 10 ? ("" + index) : ("" + index);

            if (warpContent.onInitializeItem != null && index >= 0)
            {
                warpContent.onInitializeItem(gameObject, index);
            }
        }
    }

    string nameOfGun;   //枪的名称
    decimal price;    //枪的价格
    int MaxCanBuy;  //最大可购买数量
    bool IsCoin = true;   //是金币还是钻石
    UnityEngine.Sprite IsWriteImg;

    string ShoePrice; //试用枪金币价格

    Text indexText;
    Image gunsImg;
    Text NameOfGunText;
    Image IsCoinOrOther;
    Text PriceText;
    Button Buy;
    ShopMag shopMag;
    UIWarpContent manager;

}
