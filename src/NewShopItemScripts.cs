/*
 * Drives one entry of a scrolling weapon shop. ShowShopItem reads the entry's list position, turns
 * it into a 1-based weapon level, and fills in the name, icon, price and button from DateManager
 * data and the saved player values. Each entry is drawn in one of three states: coin purchase,
 * diamond purchase or locked. The state is picked by comparing the level with the shop's MaxCanBuy
 * and the saved MaxGunNow. The buy button routes to BuyCoinClick, which spends diamonds itself or
 * hands coin purchases to BuyGun. Awake must run first, since every method uses the child
 * components it looks up.
 */
using System;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class NewShopItemScripts : MonoBehaviour
{
    private Text LevelNum;
    private Image GunImg;
    private Text GunName;
    private Button ButtonImg;
    private Image ButtonSprites;
    private GameObject LockImg;
    private Image PriceImg;
    private Text PriceText;
    private UIWarpContentItem TransformGetCom;
    private UIWarpContent manager;
    /// <summary>
    /// This is the 1-based weapon level the entry currently shows. It is set on each ShowShopItem
    /// and read by the click listener when the button is pressed.
    /// </summary>
    private int indexThis;

    private void Awake()
    {
        LevelNum = GameTool.GetTheChildComponent<Text>(gameObject, "LevelNum");
        GunImg = GameTool.GetTheChildComponent<Image>(gameObject, "GunImg");
        GunName = GameTool.GetTheChildComponent<Text>(gameObject, "GunName");
        ButtonImg = GameTool.GetTheChildComponent<Button>(gameObject, "BuyBut");
        PriceImg = GameTool.GetTheChildComponent<Image>(gameObject, "CoinImg");
        // The lock marker is a child of the buy button rather than of the entry root, so it is
        // looked up under ButtonImg.
        LockImg = GameTool.GetTheChildComponent<Image>(ButtonImg.gameObject, "Lock").gameObject;
        ButtonSprites = ButtonImg.image;
        PriceText = GameTool.GetTheChildComponent<Text>(gameObject, "Price");
    }

    private ShopMag shopMag;
    /// <summary>
    /// This is the price of the shown level in the currency of its state. The diamond branch
    /// compares it with the saved diamond balance to choose the button sprite.
    /// </summary>
    private decimal PriceOne;
    public void ShowShopItem()
    {
        // The parent lookups run only until a ShopMag has been found. The manager and the entry's
        // UIWarpContentItem are cached at the same time.
        if (!shopMag)
        {
            manager = transform.GetComponentInParent<UIWarpContent>();
            shopMag = manager.GetComponentInParent<ShopMag>();
            TransformGetCom = transform.GetComponent<UIWarpContentItem>();
        }

        // Index is zero-based, so list position 0 shows level 1.
        indexThis = TransformGetCom.Index + 1;
        // The same entry can be drawn again, so earlier listeners are removed first. Otherwise one
        // click would run several purchases.
        ButtonImg.onClick.RemoveAllListeners();
        LevelNum.text = "等级" + indexThis;
        GunImg.sprite = FactoryManager.assetFactory.LoadSprite(DateManager.GetInstance.SomeGunsSomeDate(indexThis, (int)DateManager.TagOgGunDate.Icon));
        GunName.text = DateManager.GetInstance.SomeGunsSomeDate(indexThis, (int)DateManager.TagOgGunDate.Name);
        int maxBuy = shopMag.MaxCanBuy;
        // The state is chosen here. For example, with MaxCanBuy 3 and MaxGunNow 6, levels 1 to 3
        // are coin-priced, 4 and 5 are diamond-priced, and 6 and above are locked.
        if (indexThis > maxBuy && indexThis < UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            PriceOne = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(indexThis, (int)DateManager.TagOgGunDate.Diamonds));
            PriceText.text = DateManager.GetInstance.DiamondsNum(PriceOne, 2);
            PriceImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            // The listener reads the indexThis field at click time, so it uses the level from the
            // latest ShowShopItem.
            ButtonImg.onClick.AddListener(() =>
            {
                BuyCoinClick(false, indexThis);
            });
            ButtonSprites.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_1");
            PriceImg.gameObject.SetActive(true);
            PriceText.gameObject.SetActive(true);
            // When the saved diamond balance is below the price, only the sprite changes to
            // ui_icon_2. The listener stays attached, and BuyCoinClick reports the shortfall.
            if (decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")) < PriceOne)
            {
                ButtonSprites.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_2");
            }
            LockImg.SetActive(false);
        }
        else if (indexThis >= UserFileData.GetInstance().GetIntForKey("MaxGunNow")&&indexThis!=1)
        {
            // In the locked state no listener is added, so the button does nothing, and the price
            // text and image are hidden. Level 1 never takes this branch.
            PriceOne = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(indexThis, (int)DateManager.TagOgGunDate.Diamonds));
            PriceText.text = DateManager.GetInstance.DiamondsNum(PriceOne, 2);
            PriceImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            PriceImg.gameObject.SetActive(false);
            PriceText.gameObject.SetActive(false);
            ButtonSprites.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_clok");
            LockImg.SetActive(true);
        }
        else
        {
            // The coin state takes its price from GetPrice and formats it with ChangeCompany
            // instead of DiamondsNum.
            PriceOne = DateManager.GetInstance.GetPrice(indexThis);
            PriceText.text = DateManager.GetInstance.ChangeCompany(PriceOne, 2);
            PriceImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("Gold");
            ButtonSprites.sprite = FactoryManager.assetFactory.LoadTaskSprite("ui_icon_1");
            LockImg.SetActive(false);
            ButtonImg.onClick.AddListener(() =>
            {
                BuyCoinClick(true, indexThis);
            });
            PriceImg.gameObject.SetActive(true);
            PriceText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// IsUseCoin selects the currency. Coin purchases are passed to BuyGun, while diamond purchases
    /// are checked and saved here.
    /// </summary>
    private void BuyCoinClick(bool IsUseCoin, int index)
    {
        if (IsUseCoin)
        {
            BuyGun(index);
        }
        else
        {
            // The price is read again from the data table rather than taken from the PriceOne
            // field.
            decimal money = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.Diamonds));
            decimal HasMoney = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
            // Exactly one branch runs: both checks pass, the balance is short, or the balance is
            // enough but IsHaveNull is false. So the player always gets a tip.
            if (HasMoney >= money && DateManager.GetInstance.IsHaveNull())
            {
                SoundManager.Instance.PlayAudioOnce(120104);
                // The balance is saved as a string. For example, holding 150 with a price of 100
                // saves "50".
                UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", (HasMoney - money).ToString());
                Messenger.Broadcast("ChangeDiamonds");
                // Unlike BuyGun, this path does not increment the NumOfGunBuy_ counter, call
                // shopMag.UpdateShow or redraw the entry.
                DateManager.GetInstance.insertList(index);
                Messenger.Broadcast("shopCoinChange");
                UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80009"));
            }
            else if (HasMoney < money)
            {
                UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80008"));
            }
            else if (!DateManager.GetInstance.IsHaveNull())
            {
                UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
                TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80010"));
            }
        }
    }

    /// <summary>
    /// This runs a coin purchase of the given level. The three outcomes match those of the diamond
    /// path in BuyCoinClick.
    /// </summary>
    private void BuyGun(int level)
    {
        decimal money = DateManager.GetInstance.GetPrice(level);
        float PriceGrowth = float.Parse(DateManager.GetInstance.SomeGunsSomeDate(level, (int)DateManager.TagOgGunDate.PriceGrowthCoefficient));
        decimal HasMoney = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
        if (HasMoney >= money && DateManager.GetInstance.IsHaveNull())
        {
            SoundManager.Instance.PlayAudioOnce(120104);
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", (HasMoney - money).ToString());
            Messenger.Broadcast("ChangeCoin");
            DateManager.GetInstance.insertList(level);

            // A per-level purchase counter is kept in the save data under NumOfGunBuy_ followed by
            // the level.
            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + level,
                UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + level) + 1);
            // The shop is refreshed, and then this entry is redrawn with ShowShopItem so its price
            // and state match the newly saved values.
            shopMag.UpdateShow();
            Messenger.Broadcast("shopCoinChange");
            UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80009"));
            ShowShopItem();
        }
        else if (HasMoney < money)
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80008"));
        }
        else if (!DateManager.GetInstance.IsHaveNull())
        {
            UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80010"));
        }
    }
}
