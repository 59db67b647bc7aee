/*
 * Drives one row of a scrolling shop list that shows two weapons side by side, in halves One and
 * Two. ShowShopItem maps the row's list position to two consecutive weapon levels and draws each
 * half with ShowOne and ShowTwo. Each half picks a coin, diamond or locked state from the shop's
 * MaxCanBuy and the saved MaxGunNow. The buy buttons lead to BuyCoinClick, which spends diamonds
 * itself or passes coin purchases to BuyGun, and a coin purchase redraws both halves. Awake must
 * have run and ShowShopItem must have been called once, because the click paths use shopMag and
 * indexThis set there.
 */
using System;
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    private UIWarpContentItem TransformGetCom;
    private Text One_LevelNum;
    private Text One_Name;
    private Image One_Img;
    private Text One_Price;
    private Image One_ImgCoin;
    private Button One_Buy;
    private Text Two_LevelNum;
    private Text Two_Name;
    private Image Two_Img;
    private Text Two_Price;
    private ShopMag shopMag;
    private Image Two_ImgCoin;
    private UIWarpContent manager;
    private Button Two_Buy;
    private string ShoePriceOne;
    private string ShoePriceTwo;
    /// <summary>
    /// These hold the prices last drawn for each half, in the currency of that half's state.
    /// </summary>
    private decimal PriceOne;
    private decimal PriceTwo;
    private bool IsCoinOne;
    /// <summary>
    /// This is the saved MaxGunNow. ShowTwo refreshes it and uses it for the last-weapon case.
    /// </summary>
    private int NowGunLevel;

    private Image BackGroundOneLeft;
    private Image BackGroundOneRight;
    private Image BackGroundTwoLeft;
    private Image BackGroundTwoRight;

    /// <summary>
    /// These two objects are hidden only in the locked state and shown again on every other draw.
    /// </summary>
    private GameObject WhaterGamOne;
    private GameObject WhaterGamTwo;
    private GameObject lockGamOne;
    private GameObject lockGamTwo;
    private GameObject One;
    private GameObject Two;

    private void Awake()
    {
        // Both halves are found by name under the row, and every further lookup is scoped to its
        // half.
        One = GameTool.GetTheChildComponent<RectTransform>(this.gameObject, "ItemOne").gameObject;
        Two = GameTool.GetTheChildComponent<RectTransform>(this.gameObject, "ItemTwo").gameObject;
        One_LevelNum = GameTool.GetTheChildComponent<Text>(One, "Level");
        One_Name = GameTool.GetTheChildComponent<Text>(One, "Name");
        One_Img = GameTool.GetTheChildComponent<Image>(One, "Gun");
        One_Price = GameTool.GetTheChildComponent<Text>(One, "PriceText");
        One_ImgCoin = GameTool.GetTheChildComponent<Image>(One, "PriceImage");
        Two_LevelNum = GameTool.GetTheChildComponent<Text>(Two, "Level");
        Two_Name = GameTool.GetTheChildComponent<Text>(Two, "Name");
        Two_Img = GameTool.GetTheChildComponent<Image>(Two, "Gun");
        Two_Price = GameTool.GetTheChildComponent<Text>(Two, "PriceText");
        One_Buy = GameTool.GetTheChildComponent<Button>(One, "Price");
        Two_Buy = GameTool.GetTheChildComponent<Button>(Two, "Price");
        Two_ImgCoin = GameTool.GetTheChildComponent<Image>(Two, "PriceImage");
        BackGroundOneLeft = GameTool.GetTheChildComponent<Image>(One, "LeftBg");
        BackGroundOneRight = GameTool.GetTheChildComponent<Image>(One, "RightBg");
        BackGroundTwoLeft = GameTool.GetTheChildComponent<Image>(Two, "LeftBg");
        BackGroundTwoRight = GameTool.GetTheChildComponent<Image>(Two, "RightBg");
        WhaterGamOne = GameTool.GetTheChildComponent<Image>(One, "WhterIma").gameObject;
        WhaterGamTwo = GameTool.GetTheChildComponent<Image>(Two, "WhterIma").gameObject;
        lockGamOne = GameTool.GetTheChildComponent<Image>(One, "LockImg").gameObject;
        lockGamTwo = GameTool.GetTheChildComponent<Image>(Two, "LockImg").gameObject;
        // MaxGunNow is read here and again on each ShowTwo for its last-level check.
        NowGunLevel = UserFileData.GetInstance().GetIntForKey("MaxGunNow");
    }

    public void ShowShopItem()
    {
        if (!shopMag)
        {
            manager = transform.GetComponentInParent<UIWarpContent>();
            shopMag = manager.GetComponentInParent<ShopMag>();
        }

        // The item component is fetched on every call, unlike the parent lookups above.
        TransformGetCom = transform.GetComponent<UIWarpContentItem>();

        // Both locks are switched on first. Each half turns its lock off unless it ends in the
        // locked state or returns early past the list end.
        lockGamOne.SetActive(true);
        lockGamTwo.SetActive(true);
        indexThis = TransformGetCom.Index + 1;
        // Row Index 0 gives levels 1 and 2, and Index 2 gives 5 and 6.
        ShowOne(indexThis * 2 - 1);
        ShowTwo(indexThis * 2);
    }

    //区域显示

    private int indexThis;

    private void ShowOne(int Gunindex)
    {
        // A half past the last weapon is hidden, and shown again when the row is reused for a
        // lower index.
        if (Gunindex > DateManager.GetInstance.LenthGun())
        {
            One.SetActive(false);
            return;
        }
        One.SetActive(true);

        // The row can be drawn again, so old listeners are cleared. Otherwise one click would fire
        // several purchases.
        One_Buy.onClick.RemoveAllListeners();
        One_LevelNum.text = "" + Gunindex;
        One_Name.text = DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Name);
        // For example, with MaxCanBuy 3 and MaxGunNow 6, levels 1 to 3 are coin-priced, 4 and 5
        // are diamond-priced, and 6 and above are locked. Unlike NewShopItemScripts, level 1 has
        // no exception here.
        int maxBuy = shopMag.MaxCanBuy;
        // The image, buy button and WhaterGamOne are shown again before branching, because the
        // locked branch hides them and an earlier draw may have left them hidden.
        WhaterGamOne.SetActive(true);
        One_Buy.gameObject.SetActive(true);
        One_Img.gameObject.SetActive(true);
        if (Gunindex > maxBuy &&
            Gunindex < UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            PriceOne = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Diamonds));
            ShoePriceOne = DateManager.GetInstance.DiamondsNum(PriceOne, 2);
            One_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            // The lambda captures the Gunindex parameter, so each listener keeps the level it was
            // drawn for.
            One_Buy.onClick.AddListener(() =>
            {
                BuyCoinClick(false, Gunindex);
            });

            BackGroundOneLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            BackGroundOneRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            lockGamOne.SetActive(false);
            // When the diamond balance is short, only the backgrounds change to ShopItemTwo. The
            // button still works, and BuyCoinClick reports the shortfall.
            if (decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")) < PriceOne)
            {
                BackGroundOneLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
                BackGroundOneRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            }
        }
        else if (Gunindex >= UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            // In the locked state the diamond price is still formatted into the text, but the buy
            // button and gun image are hidden and no listener is added.
            PriceOne = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Diamonds));
            ShoePriceOne = DateManager.GetInstance.DiamondsNum(PriceOne, 2);
            One_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            BackGroundOneLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            BackGroundOneRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            One_Img.gameObject.SetActive(false);
            One_Buy.gameObject.SetActive(false);
            WhaterGamOne.SetActive(false);
            lockGamOne.SetActive(true);
        }
        else
        {
            // The coin state uses GetPrice and ChangeCompany, and always shows the ShopItemOne
            // backgrounds.
            PriceOne = DateManager.GetInstance.GetPrice(Gunindex);
            ShoePriceOne = DateManager.GetInstance.ChangeCompany(PriceOne, 2);
            One_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Gold");
            BackGroundOneLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            BackGroundOneRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            One_Buy.onClick.AddListener(() =>
            {
                BuyCoinClick(true, Gunindex);
            });
            lockGamOne.SetActive(false);
        }

        // The icon and price text are set after the branch, for all three states.
        var iconName = DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Icon);
        One_Img.sprite = FactoryManager.assetFactory.LoadSprite(iconName);
        One_Price.text = (ShoePriceOne);
    }

    private void ShowTwo(int Gunindex)
    {
        // This is the same end-of-list check as in ShowOne. With an odd weapon count, say 7, row
        // Index 3 asks for levels 7 and 8, so only the left half stays visible.
        if (Gunindex > DateManager.GetInstance.LenthGun())
        {
            Two.SetActive(false);
            return;
        }
        Two.SetActive(true);
        NowGunLevel = UserFileData.GetInstance().GetIntForKey("MaxGunNow");

        Two_Buy.onClick.RemoveAllListeners();
        Two_LevelNum.text = "" + Gunindex;
        Two_Buy.gameObject.SetActive(true);
        Two_Name.text = DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Name);
        int maxBuy = shopMag.MaxCanBuy;
        WhaterGamTwo.SetActive(true);
        Two_Img.gameObject.SetActive(true);

        // && binds before ||, so the diamond state also applies when MaxGunNow equals the weapon
        // count and this half shows that last weapon. For example, with 10 weapons and MaxGunNow
        // 10, level 10 is diamond-priced rather than locked. ShowOne has no such case.
        if (Gunindex > maxBuy &&
            Gunindex < UserFileData.GetInstance().GetIntForKey("MaxGunNow") ||
            (NowGunLevel == DateManager.GetInstance.LenthGun() &&
             NowGunLevel == Gunindex))
        {
            PriceTwo = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Diamonds));
            ShoePriceTwo = DateManager.GetInstance.DiamondsNum(PriceTwo, 2);
            Two_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            Two_Buy.onClick.AddListener(() =>
            {
                BuyCoinClick(false, Gunindex);
            });

            BackGroundTwoLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            BackGroundTwoRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            lockGamTwo.SetActive(false);
            if (decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow")) < PriceTwo)
            {
                BackGroundTwoLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
                BackGroundTwoRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            }
        }
        else if (Gunindex >= UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            // In the locked state the gun image and buy button are hidden and no listener is
            // attached.
            PriceTwo = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Diamonds));
            ShoePriceTwo = DateManager.GetInstance.DiamondsNum(PriceTwo, 2);
            Two_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Diamonds");
            BackGroundTwoLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            BackGroundTwoRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemTwo");
            Two_Img.gameObject.SetActive(false);
            Two_Buy.gameObject.SetActive(false);
            lockGamTwo.SetActive(true);
            WhaterGamTwo.SetActive(false);
        }
        else
        {
            // In the coin state the price comes from GetPrice and the listener buys with coins.
            PriceTwo = DateManager.GetInstance.GetPrice(Gunindex);
            ShoePriceTwo = DateManager.GetInstance.ChangeCompany(PriceTwo, 2);
            Two_ImgCoin.sprite = FactoryManager.assetFactory.LoadTaskSprite("Gold");
            BackGroundTwoLeft.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            BackGroundTwoRight.sprite = FactoryManager.assetFactory.LoadTaskSprite("ShopItemOne");
            Two_Buy.onClick.AddListener(() =>
            {
                BuyCoinClick(true, Gunindex);
            });
            lockGamTwo.SetActive(false);
        }

        var iconName = DateManager.GetInstance.SomeGunsSomeDate(Gunindex, (int)DateManager.TagOgGunDate.Icon);
        Two_Img.sprite = FactoryManager.assetFactory.LoadSprite(iconName);
        Two_Price.text = (ShoePriceTwo);
    }

    /// <summary>
    /// IsUseCoin selects the currency. Coin purchases go to BuyGun, while diamond purchases are
    /// checked and saved here without redrawing the row.
    /// </summary>
    private void BuyCoinClick(bool IsUseCoin, int index)
    {
        if (IsUseCoin)
        {
            BuyGun(index);
        }
        else
        {
            decimal money = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.Diamonds));
            decimal HasMoney = decimal.Parse(UserFileData.GetInstance().GetStringForKey("DiamondsNumNow"));
            // Exactly one branch runs: both checks pass, the balance is short, or the balance is
            // enough but IsHaveNull is false. So a tip is always shown.
            if (HasMoney >= money && DateManager.GetInstance.IsHaveNull())
            {
                SoundManager.Instance.PlayAudioOnce(120104);
                // The balance is saved as a string. For example, 150 held and a price of 100 saves
                // "50".
                UserFileData.GetInstance().SetStringForKey("DiamondsNumNow", (HasMoney - money).ToString());
                Messenger.Broadcast("ChangeDiamonds");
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

    //购买枪
    private void BuyGun(int level)
    {
        // The coin price and balance are read fresh on each click rather than taken from PriceOne
        // or PriceTwo.
        decimal money = DateManager.GetInstance.GetPrice(level);
        float PriceGrowth = float.Parse(DateManager.GetInstance.SomeGunsSomeDate(level, (int)DateManager.TagOgGunDate.PriceGrowthCoefficient));
        decimal HasMoney = decimal.Parse(UserFileData.GetInstance().GetStringForKey("CoinNumNow"));
        if (HasMoney >= money && DateManager.GetInstance.IsHaveNull())
        {
            SoundManager.Instance.PlayAudioOnce(120104);
            UserFileData.GetInstance().SetStringForKey("CoinNumNow", (HasMoney - money).ToString());
            Messenger.Broadcast("ChangeCoin");
            DateManager.GetInstance.insertList(level);

            // This increments the saved purchase counter for this level under NumOfGunBuy_
            // followed by the level.
            UserFileData.GetInstance().SetIntForKey("NumOfGunBuy_" + level,
                UserFileData.GetInstance().GetIntForKey("NumOfGunBuy_" + level) + 1);
            shopMag.UpdateShow();
            Messenger.Broadcast("shopCoinChange");
            UIManager.GetInstance().ShowUIForms("TipsPanel","uilayer_1");
            TipMag.Instance.ShowText(TextCsvDate.Getinstance().TextValue("80009"));
            // Both halves are redrawn from indexThis, the row set by the last ShowShopItem, so a
            // purchase also updates the neighbouring half's lock and price state.
            ShowOne(indexThis * 2 - 1);
            ShowTwo(indexThis * 2);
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
