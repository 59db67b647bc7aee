/*
 * Runs one slot of the merge grid, which holds a gun level. It shows the level's icon and number,
 * pops a profit label every five seconds, and handles dragging the icon onto another slot, the
 * equipped-gun target or the trash. A level of 10000 or more marks a supply box. The box opens
 * into the level less 10000 when a configured delay ends or when the slot is clicked, and opening
 * rewrites the saved "AlredyBuy" list. InitializationLevel fetches the child components through
 * GetCom on its first call, and the other members rely on those references. GUnLevel and isnNull
 * together say whether the slot holds something; the "StartOpenBox" and "StopOpenBox" messages
 * resume or pause the box countdown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameFrameWork;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class EachSynthesis : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// 0 means the slot is empty. 10000 or more means an unopened box, whose gun level is this
    /// value less 10000.
    /// </summary>
    private int GUnLevel = 0;               //枪械当前等级
    private GameObject LevelBgGam;          //等级框，用于判断是否为0
    private Text LevelText;                 //等级文本组件
    /// <summary>
    /// BeginParent and beginPos are captured in OnBeginDrag: the slot's cell and the icon's local
    /// position, used to swap cells or to snap the icon back after a drop.
    /// </summary>
    private Transform BeginParent;
    private Vector3 beginPos;
    private Vector3 beginLocalPOs;
    /// <summary>
    /// True while the slot holds a gun or a box; dragging is ignored while it is false.
    /// </summary>
    private bool isnNull = false;

    private string EarningsPerSecond;       //每秒收益

    public Image DragImg;                    //被拖动的物体Image
    private Image VirtualShadowImg;           //虚拟影子

    private MainScenceMainPanel mainScenceMainPanel;
    private GameObject GameParent;
    private Text ProfitText;
    private CanvasGroup ProfitCanvasGroup;
    private Camera Uicamera;

    private float hight;
    private float screenWight;


    /// <summary>
    /// Suffix "_&lt;month&gt;_&lt;day&gt;", fixed once in Start, appended to the per-day synthesis
    /// counter key.
    /// </summary>
    private string timeDay;        //时间标识
    /// <summary>
    /// Seconds counted toward the 5-second profit popup; SetLevelNum seeds it with a random whole
    /// value from 0 to 3 so that slots don't all pop together.
    /// </summary>
    private float datetimeall;
    /// <summary>
    /// Sequence that opens a pending box after its delay; null when no box is waiting. Its
    /// timeScale is set to 0 or 1 to pause or resume it.
    /// </summary>
    private Tween BoxClear;
    /// <summary>
    /// Transform that pulses on each profit popup; during a drag it points at the shadow image, so
    /// the icon under the pointer is not rescaled.
    /// </summary>
    private Transform JumpTransform;
    GameObject ProfitEffectGam;
    GameObject BoxImg;


    void GetCom()
    {
        GameObject eac = this.gameObject;
        LevelText = eac.GetTheChildComponent<Text>("LevelTxt");     //获取Text组件
        LevelBgGam = LevelText.transform.parent.gameObject;
        DragImg = eac.GetTheChildComponent<Image>("CanDragToBeSynthesized");    //获取Image组件
        VirtualShadowImg = eac.GetTheChildComponent<Image>("NoDrag");
        mainScenceMainPanel = transform.GetComponentInParent<MainScenceMainPanel>();
        GameParent = transform.Find("GameObject").gameObject;
        Uicamera = GameObject.FindGameObjectWithTag("_TagUICamera").GetComponent<Camera>();
        ProfitText = eac.GetTheChildComponent<Text>("Profit");
        BoxImg = eac.GetTheChildComponent<Image>("Box").gameObject;
        ProfitCanvasGroup = ProfitText.transform.GetComponent<CanvasGroup>();
        hight = Screen.height / 2;
        screenWight = Screen.width / 6;
        JumpTransform = DragImg.transform;
        // The box image starts hidden; callers show it through IsShowBoxImg.
        IsShowBoxImg(false);
    }

    void Start()
    {
        timeDay = "_" + TimeMag.GetInstance.Getmonth() + "_" + TimeMag.GetInstance.GetDay();     //确定时间，每天一次
        Messenger.AddListener("StartOpenBox", () => { IsSuspendBox(false); });
        Messenger.AddListener("StopOpenBox", () => { IsSuspendBox(true); });
    }

    void Update()
    {
        // Level 0 is an empty slot and boxes are stored above 10000, so only real guns produce
        // profit.
        if (GUnLevel != 0 && GUnLevel <= 10000)
        {
            datetimeall += Time.deltaTime;
            if (datetimeall >= 5)
            {
                datetimeall = 0;
                // The per-second coin rate times 5 gives what was earned over the 5-second window;
                // for example, a rate of "12" shows "+" followed by ChangeCompany's formatting of
                // 60.
                decimal NumShow = decimal.Parse(DateManager.GetInstance.SomeGunsSomeDate(GUnLevel, (int)DateManager.TagOgGunDate.SpeedOfCoin)) * 5;
                ProfitText.text = "+" + DateManager.GetInstance.ChangeCompany(NumShow);
                DOTween.Sequence().Append(JumpTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f)).AppendCallback(() =>
                 {
                     JumpTransform.DOScale(new Vector3(1, 1, 1), 0.4f);
                 });
                // Popup timeline: at 0 the label fades in, grows and rises 110 units over 0.4s; at
                // 0.6s it fades out and shrinks; at 1s the effect and the label are hidden.
                DOTween.Sequence().AppendCallback(() =>
                {
                    ProfitCanvasGroup.alpha = 0;
                    ProfitText.transform.localPosition = new Vector3(0, 0, 0);
                    ProfitEffect.transform.position = transform.position;

                    ProfitEffect.SetActive(true);
                    ProfitText.gameObject.SetActive(true);
                    ProfitCanvasGroup.DOFade(1, 0.4f);
                    ProfitText.transform.DOScale(new Vector3(1.4f, 1.4f, 1f), 0.4f);
                    ProfitText.transform.DOLocalMoveY(110, 0.4f);
                }).InsertCallback(0.6f, () =>
                {
                    ProfitCanvasGroup.DOFade(0, 0.4f);
                    ProfitText.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                }).InsertCallback(1f, () =>
                  {
                      ProfitEffect.SetActive(false);
                      ProfitText.gameObject.SetActive(false);
                  });
            }
        }
    }

    /// <summary>
    /// Looked up by child name on first use and cached in ProfitEffectGam.
    /// </summary>
    private GameObject ProfitEffect
    {
        get
        {
            if (ProfitEffectGam == null)
            {
                ProfitEffectGam = transform.Find("Effect_shouyichanchu").gameObject;
            }
            return ProfitEffectGam;
        }
    }




    /// <summary>
    /// 传入true显示宝箱图片，false不显示宝箱图片
    /// </summary>
    /// <param name="IsShowImgBool"></param>
    public void IsShowBoxImg(bool IsShowImgBool)
    {
        BoxImg.SetActive(IsShowImgBool);
    }



    public bool returnIsNUll()
    {
        return isnNull;
    }

    public int GetLevel()
    {
        return GUnLevel;
    }

    /// <summary>
    /// Also counts the merge twice in saved data: once under the lifetime "TimesOfSynthesis" key
    /// and once under that key plus timeDay. chanSprite then reloads the icon and resets the profit
    /// timer.
    /// </summary>
    public void SetLevelAdd()//用于合成时等级加一
    {
        SoundManager.Instance.PlayAudioOnce(120056);
        GUnLevel += 1;
        LevelText.text = GUnLevel + "";
        string EveryDayKey = "TimesOfSynthesis" + timeDay;
        UserFileData.GetInstance().SetIntForKey("TimesOfSynthesis", UserFileData.GetInstance().GetIntForKey("TimesOfSynthesis") + 1);
        UserFileData.GetInstance().SetIntForKey(EveryDayKey, UserFileData.GetInstance().GetIntForKey(EveryDayKey) + 1);
        chanSprite();
    }

    /// <summary>
    /// Cases for a level of 10000 or more: with isReset false, or exactly 10000, the slot is
    /// emptied. With isReset true on a slot that already holds something, it returns unchanged.
    /// Otherwise it becomes a box. Trace for 10005 with isReset true on an empty slot: GUnLevel
    /// becomes 10005 and the box sprite shows; after the delay the slot becomes level 5 and the
    /// save is rewritten. Below 10000, any pending box is cancelled and the level is set directly.
    /// </summary>
    public void InitializationLevel(int levelNUm, bool isReset)
    {
        // Unity's bool test on the Text is false until GetCom has run, so the components are
        // fetched once on first use.
        if (!LevelText)
        {
            GetCom();
        }
        DragImg.transform.localPosition = new Vector3(0, 0, 0);
        if (levelNUm >= 10000)
        {
            if (!isReset || levelNUm == 10000)
            {
                BoxClear.Kill();
                BoxClear = null;
                GUnLevel = 0;
                SetLevelNum(GUnLevel);
                return;
            }
            else
            {
                if (levelNUm > 10000 && isnNull)
                {
                    return;
                }
            }
            GUnLevel = levelNUm;
            isnNull = true;
            GameObject EffectGam = FactoryManager.assetFactory.EffectGet("Effect_hecheng");
            LevelBgGam.SetActive(false);
            VirtualShadowImg.sprite = DragImg.sprite = FactoryManager.assetFactory.LoadTaskSprite("ziyuanxiang");
            EffectGam.transform.parent = transform;
            EffectGam.transform.position = DragImg.transform.position;
            GameParent.SetActive(true);
            // The delay comes from the RandomAirdropContinuedTime config value, parsed as whole
            // seconds for the sequence's time position.
            BoxClear = DOTween.Sequence().InsertCallback(int.Parse(ConfigXlsDate.Getinstan().ValueOfID(ConfigXlsDate.Column.RandomAirdropContinuedTime)), () =>
              {
                  SetLevelNum(levelNUm - 10000);
                  RePreservation();
              });
            return;
        }
        // A plain level cancels any box countdown still pending on this slot.
        BoxClear.Kill();
        BoxClear = null;
        GUnLevel = levelNUm;
        SetLevelNum(levelNUm);
    }

    /// <summary>
    /// Rewrites the saved "AlredyBuy" list, where levels are joined by '_', so this slot's box entry
    /// (10000 or more) becomes its real level; e.g. "3_10005_0" becomes "3_5_0". The slot's place
    /// in the list is its cell's name ("1" to N) less one.
    /// </summary>
    private void RePreservation()
    {
        string AlreadyBuy = "";

        string[] allBuyKey = UserFileData.GetInstance().GetStringForKey("AlredyBuy").Split('_');        //生成字符串数组
        for (int i = 0; i < allBuyKey.Length; i++)
        {
            // Only the entry at this slot's index is changed, and only while it still holds a box
            // value; the break stops after it.
            if (int.Parse(allBuyKey[i]) >= 10000 && i == int.Parse(transform.parent.name) - 1)
            {
                allBuyKey[i] = (int.Parse(allBuyKey[i]) - 10000) + "";
                break;
            }
        }
        // Rejoins the entries with '_' in their original order.
        for (int i = 0; i < allBuyKey.Length; i++)
        {
            if (i > 0)
            {
                AlreadyBuy += "_";
            }
            AlreadyBuy += allBuyKey[i];
        }
        UserFileData.GetInstance().SetStringForKey("AlredyBuy", AlreadyBuy);
    }
    private void SetLevelNum(int levelNUm)//设置等级
    {
        // Plays the merge effect only when an empty slot receives a gun.
        if (GUnLevel == 0 && levelNUm != 0)
        {
            FactoryManager.assetFactory.EffectGet("Effect_hecheng").transform.position = DragImg.transform.position;
        }
        GUnLevel = levelNUm;
        LevelText.text = levelNUm + "";
        if (levelNUm == 0)
        {
            isnNull = false;
            GameParent.SetActive(false);
            return;
        }
        else
        {
            GameParent.SetActive(true);
            isnNull = true;
            chanSprite();
            DragImg.transform.localPosition = new Vector3(0, 0, 0);
            // Overrides the zero that chanSprite just set, so popups are staggered across slots.
            datetimeall = UnityEngine.Random.Range(0, 4);
        }
    }

    /// <summary>
    /// 鼠标按下属性
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isnNull)
        {
            return;
        }
        // Tells listeners that a drag began, with this slot's level.
        Messenger.Broadcast<bool, int>("DragImageLevel", true, GetLevel());
        JumpTransform.localScale = new Vector3(1, 1, 1);
        // Resets any pulse in progress, then sends later pulses to the shadow so the dragged icon
        // keeps its scale.
        JumpTransform = VirtualShadowImg.transform;
        beginPos = DragImg.transform.localPosition;
        BeginParent = transform.parent;
        beginLocalPOs = DragImg.transform.position;
    }

    /// <summary>
    /// 鼠标拖动属性
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (!isnNull)
        {
            return;
        }
        // The icon follows the raw mouse position through the UI camera, with z flattened to 0.
        Vector3 worldPos = Uicamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
        DragImg.transform.position = new Vector3(worldPos.x, worldPos.y, 0);
        // Moves this slot's cell to the end of its siblings so the dragged icon draws above the
        // other slots.
        transform.parent.SetAsLastSibling();
        VirtualShadowImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 释放属性
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Restored before the isnNull check, so JumpTransform points back at the icon after every
        // drag.
        JumpTransform.localScale = new Vector3(1, 1, 1);
        JumpTransform = DragImg.transform;
        if (!isnNull)
        {
            return;
        }
        Messenger.Broadcast<bool, int>("DragImageLevel", false, GetLevel());
        VirtualShadowImg.gameObject.SetActive(false);
        EachSynthesis drag = null;
        // A drop over nothing sends the icon back to its start.
        if (eventData.pointerEnter == null)
        {
            DragImg.transform.localPosition = beginPos;
            return;
        }
        if (eventData.pointerEnter.GetComponent<EachSynthesis>())
        {
            drag = eventData.pointerEnter.GetComponent<EachSynthesis>();
        }
        if (drag == null)//没有EachSynthesis组件说明不是另一个枪械图片
        {
            // The targets are recognised by object name alone, so the scene objects must keep the
            // names "selectedGuns" and "Trash".
            if (eventData.pointerEnter.transform.name == "selectedGuns")//这图片name为selectedGuns，说明拖去上阵枪
            {
                mainScenceMainPanel.ShowWhichGun(GUnLevel);
            }
            else if (eventData.pointerEnter.transform.name == "Trash")
            {
                if (mainScenceMainPanel.CanSell(GUnLevel))
                {
                    // A sold gun empties the slot directly rather than through SetLevelNum, then
                    // saves the grid.
                    GameParent.SetActive(false);
                    mainScenceMainPanel.SellThisGun(GUnLevel);
                    
                    isnNull = false;
                    GUnLevel = 0;
                    mainScenceMainPanel.SaveNewGUnDate();
                    SoundManager.Instance.PlayAudioOnce(120102);
                }
                else
                {
                    UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                    TipMag.Instance.ShowText("背包内最高级枪，无法卖出");
                }
            }
            DragImg.transform.localPosition = beginPos;
        }
        else if (drag.GetLevel() == GUnLevel && drag.returnIsNUll())   //在这里判断拖动UI是否为同一等级，如果是同一等级等级加一且目标UI等级清零
        {                                                                               //得到拖动图片的EachSynthesis,调用方法给等级加一	
            if (eventData.pointerEnter.transform == this.transform)
            {
                DragImg.transform.localPosition = beginPos;
                return;
            }
            // LenthGun is the highest level, so two top-level guns cannot merge.
            if (GUnLevel == DateManager.GetInstance.LenthGun())
            {
                DragImg.transform.localPosition = beginPos;
                UIManager.GetInstance().ShowUIForms("TipsPanel", "uilayer_1");
                TipMag.Instance.ShowText("暂无后续等级");
                return;
            }
            float startPos_ = drag.DragImg.transform.position.x;
            Vector3 mergePos = drag.DragImg.transform.position;
            // Animation: this icon snaps onto the target, both icons slide 0.7 world units apart
            // over 0.2s, then slide back together over 0.2s. On completion the merge effect plays
            // and this slot is emptied.
            DOTween.Sequence().AppendCallback(() =>
             {
                 this.DragImg.transform.position = drag.DragImg.transform.position;
             }).AppendCallback(() =>
              {
                  this.DragImg.transform.DOMoveX(startPos_ - 0.7f, 0.2f);
                  drag.DragImg.transform.DOMoveX(startPos_ + 0.7f, 0.2f);
              }).InsertCallback(0.2f, () =>
              {
                  this.DragImg.transform.DOMoveX(startPos_, 0.2f);
                  drag.DragImg.transform.DOMoveX(startPos_, 0.2f);
              }).OnComplete(() =>
              {
                  FactoryManager.assetFactory.EffectGet("Effect_hecheng").transform.position = mergePos;
                  this.DragImg.transform.localPosition = this.beginPos;
                  GameParent.SetActive(false);
                  isnNull = false;
                  // The level is kept before clearing it because IsRandomUpGrade needs the merged
                  // level; the grid is saved in its callback.
                  int GUnCLevel = GUnLevel;
                  GUnLevel = 0;
                  DateManager.GetInstance.IsRandomUpGrade(GUnCLevel, drag, () =>
                  {
                      mainScenceMainPanel.SaveNewGUnDate();
                  });
              });


        }
        else//目标UI与拖动UI互换
        {
            SoundManager.Instance.PlayAudioOnce(120058);
            DragImg.transform.localPosition = beginPos;
            // Each slot takes the other's cell. RePreservation reads the cell name as the save
            // index, so the swap is saved right away.
            transform.SetParent(drag.transform.parent);
            drag.transform.SetParent(BeginParent);
            transform.localPosition = Vector3.zero;
            drag.transform.localPosition = Vector3.zero;
            mainScenceMainPanel.SaveNewGUnDate();
        }
    }

    /// <summary>
    /// The icon sprite name comes from the level's data row; the shadow gets the same sprite.
    /// </summary>
    private void chanSprite()//图片换皮肤用的
    {
        //下面开始更换被拖动的Image的图片和大小
        string iconName = DateManager.GetInstance.SomeGunsSomeDate(GUnLevel, (int)DateManager.TagOgGunDate.Icon);
        VirtualShadowImg.sprite = DragImg.sprite = FactoryManager.assetFactory.LoadSprite(iconName);
        LevelBgGam.SetActive(true);
        datetimeall = 0;//将计时器归零
    }
    /// <summary>
    /// 点击处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // A click opens a pending box early. The shadow sprite's name tells a box slot apart from
        // a gun slot whose finished sequence is still referenced.
        if (BoxClear != null && VirtualShadowImg.sprite.name == "ziyuanxiang")
        {
            BoxClear.Kill();
            SoundManager.Instance.PlayAudioOnce(120048);
            SetLevelNum(GUnLevel - 10000);
            RePreservation();
        }

    }

    /// <summary>
    /// 暂停或恢复宝箱倒计时
    /// </summary>
    private void IsSuspendBox(bool SuspendBoxTrue)
    {
        if (BoxClear == null)
        {
            return;
        }
        // A timeScale of 0 freezes the box countdown without losing its progress; 1 resumes it.
        if (SuspendBoxTrue)
        {
            BoxClear.timeScale = 0;
        }
        else
        {
            BoxClear.timeScale = 1;
        }
    }
}
