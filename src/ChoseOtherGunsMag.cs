/*
 * Drives a pop-up for browsing guns one at a time and choosing which one to use. On the first
 * Display it finds its widgets, fills the four stat labels from the text table, wires the buttons
 * and sizes the scrolling list to the gun count. Every Display then scrolls to the saved gun and
 * broadcasts CloseModel and ChoseGunModelShow. SetValue redraws the name, level, stat bars and buy
 * button for one gun number and records it in NowGun, which the arrows and UseThisGun rely on.
 * Each close path broadcasts ShowModel and ChoseGunModelClose, pairing the two messages Display
 * sent.
 */
using UnityEngine;
using UnityEngine.UI;
using GameFrameWork;
public class ChoseOtherGunsMag : BaseUIForm
{
    /// <summary>
    /// Guards the one-time widget lookup and listener wiring in Display, so listeners are added
    /// only once however often the form is shown.
    /// </summary>
    bool isFirstOpenThis = false;
    private UIWarpContent warpCenter;
    private Text NameOfThisGun;
    private Button LeftBut;
    private Button RightBut;
    private Slider AttackSlider;
    private Slider CapacitySlider;
    private Slider SpeedSlider;
    private Slider EffectiveThrowSlider;
    private Text AttackSliderText;
    private Text CapacitySliderText;
    private Text SpeedSliderText;
    private Text EffectiveThrowSliderText;
    private Button BuyBut;
    private Button returnBut;
    private Text LevelOfThis;
    private long MaxGunAttack = 0;
    private long MaxGunSpeed = 0;
    private long MaxGunCapacity = 0;
    /// <summary>
    /// Gun number last passed to SetValue, counted from 1; UseThisGun saves this value, not the one
    /// read in Display.
    /// </summary>
    private int NowGun;
    /// <summary>
    /// Set by SetValue: false at gun 1 (left) or gun 50 (right), which turns the matching arrow
    /// click into a no-op.
    /// </summary>
    private bool IsCanLeft;
    private bool IsCanRight;
    private Text AttackNum;
    private Text Capacityname;
    private Text Speedname;
    private Text Effectivename;
    void Awake()
    {
        // Registers the form as a pop-up with normal show mode that the back action may close.
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;       
    }
    public override void Display()
    {
        base.Display();
        // This local holds the saved gun number only for the scroll below; the NowGun field is
        // left to SetValue.
        int NowGun = UserFileData.GetInstance().GetIntForKey("useingGun");
        if (!isFirstOpenThis)
        {          
            isFirstOpenThis = true;
            warpCenter = this.transform.GetComponentInChildren<UIWarpContent>();
            NameOfThisGun = GameTool.GetTheChildComponent<Text>(gameObject, "NameOfGun");
            LeftBut = GameTool.GetTheChildComponent<Button>(gameObject, "LeftBut");
            RightBut = GameTool.GetTheChildComponent<Button>(gameObject, "RightBut");
            GameObject AttackGameobject = GameTool.GetTheChildComponent<Image>(gameObject, "Attack").gameObject;
            GameObject SpeedGameobject = GameTool.GetTheChildComponent<Image>(gameObject, "Speed").gameObject;
            GameObject CapacityGameobject = GameTool.GetTheChildComponent<Image>(gameObject, "Capacity").gameObject;
            GameObject RageGameobject = GameTool.GetTheChildComponent<Image>(gameObject, "EffectiveRange").gameObject;
            AttackSliderText = GameTool.GetTheChildComponent<Text>(AttackGameobject, "Value");
            CapacitySliderText = GameTool.GetTheChildComponent<Text>(CapacityGameobject, "Value");
            SpeedSliderText = GameTool.GetTheChildComponent<Text>(SpeedGameobject, "Value");
            EffectiveThrowSliderText = GameTool.GetTheChildComponent<Text>(RageGameobject, "Value");
            AttackSlider = GameTool.GetTheChildComponent<Slider>(AttackGameobject, "SliderBg");
            SpeedSlider = GameTool.GetTheChildComponent<Slider>(SpeedGameobject, "SliderBg");
            CapacitySlider = GameTool.GetTheChildComponent<Slider>(CapacityGameobject, "SliderBg");
            EffectiveThrowSlider = GameTool.GetTheChildComponent<Slider>(RageGameobject, "SliderBg");
            BuyBut = GameTool.GetTheChildComponent<Button>(gameObject, "OkBut");
            returnBut = GameTool.GetTheChildComponent<Button>(gameObject, "Return");
            LevelOfThis = GameTool.GetTheChildComponent<Text>(gameObject, "LevelBgText");
            AttackNum = GameTool.GetTheChildComponent<Text>(AttackGameobject, "Text");
            Capacityname = GameTool.GetTheChildComponent<Text>(CapacityGameobject, "Text");
            Speedname = GameTool.GetTheChildComponent<Text>(SpeedGameobject, "Text");
            Effectivename= GameTool.GetTheChildComponent<Text>(RageGameobject, "Text");
            AttackNum.text = TextCsvDate.Getinstance().TextValue("80025");
            Capacityname.text = TextCsvDate.Getinstance().TextValue("80026");
            Speedname.text = TextCsvDate.Getinstance().TextValue("80027");
            Effectivename.text = TextCsvDate.Getinstance().TextValue("80028");
            // The arrows scroll one item through SetScrollActionToWhere, gated by the flags
            // SetValue sets for the current gun.
            LeftBut.onClick.AddListener(() => { if (IsCanLeft) { SetScrollActionToWhere(false); } });
            RightBut.onClick.AddListener(() => { if (IsCanRight) { SetScrollActionToWhere(true); } });
            int LenthOfGun = DateManager.GetInstance.LenthGun();
            warpCenter.Init(LenthOfGun);
            // A click on the form's own Button and on Return both close the form, sending the same
            // two messages, though in a different order relative to the close.
            transform.GetComponent<Button>().onClick.AddListener(() => { Messenger.Broadcast("ShowModel");Messenger.Broadcast("ChoseGunModelClose"); UIManager.GetInstance().CloseUIForms("ChoseOtherGuns"); });
            returnBut.onClick.AddListener(() => { Messenger.Broadcast("ShowModel"); UIManager.GetInstance().CloseUIForms("ChoseOtherGuns"); Messenger.Broadcast("ChoseGunModelClose"); });
            BuyBut.onClick.AddListener(UseThisGun);
        }
        print(NowGun - 1);
        // Gun numbers start at 1 while the scroll position is offset by one, so saved gun 3
        // scrolls to position 2.
        warpCenter.SetScrollActionTo(NowGun - 1, false);
        Messenger.Broadcast("CloseModel");
        Messenger.Broadcast("ChoseGunModelShow");
    }
    /// <summary>
    /// 使用某个枪支
    /// </summary>
    private void UseThisGun()
    {
        // Guns above MaxGunNow are still locked, so the click does nothing for them; otherwise the
        // choice is saved as useingGun and the form closes, with ShowModel sent before the close
        // and ChoseGunModelClose after it.
        if (NowGun > UserFileData.GetInstance().GetIntForKey("MaxGunNow")) return;
        UserFileData.GetInstance().SetIntForKey("useingGun", NowGun);
        Messenger.Broadcast("ShowModel");
        UIManager.GetInstance().CloseUIForms("ChoseOtherGuns");
        Messenger.Broadcast("ChoseGunModelClose");
    }
    public override void Hiding()
    {
        base.Hiding();
    }
    /// <summary>
    /// 滚动到某个枪
    /// </summary>
    /// <param name="IfMoveLeft"></param>
    /// <param name="scrollCount"></param>
    void SetScrollActionToWhere(bool IfMoveLeft,int scrollCount=1)
    {
        // Forwards the direction flag and the step count, which defaults to one, to the warp
        // content's relative scroll.
        warpCenter.SetScrollActionTo(IfMoveLeft, scrollCount);
    }
    /// <summary>
    /// 设置选择某个枪支的界面显示
    /// </summary>
    /// <param name="index"></param>
    public void SetValue(int index)
    {
        // Both arrows start enabled and are then disabled only at the ends of the range 1 to 50.
        IsCanLeft = true;
        IsCanRight = true;
        if (index == 1) { IsCanLeft = false; }
        if (index == 50) { IsCanRight = false; }              
        NowGun = index;
        LevelOfThis.text = ""+NowGun;
        // The maxima come back in the order attack, speed, capacity, range, and the fills below
        // index them by that position.
        string[] AllMaxDate =DateManager.GetInstance.MaxGunsDate();
        int now_attack = int.Parse(DateManager.GetInstance.SomeGunsSomeDate(index,(int)DateManager.TagOgGunDate.AttackNum));
        string now_speed = DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.Speed);
        int now_capacity = int.Parse(DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.AmmunitionQuantity));
        int now_EffectiveRange = int.Parse(DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.AttackDistance));
        // Each bar fill is the stat divided by its maximum; for example, an attack of 30 against a
        // maximum of 120 gives 0.25. Speed is parsed as a float, the others as ints.
        float attackFill= (float)now_attack / int.Parse(AllMaxDate[0]);
        float speedFill=float.Parse(now_speed) / float.Parse(AllMaxDate[1]);
        float capacityFill= (float)now_capacity /int.Parse(AllMaxDate[2]);
        float rangeFill= (float)now_EffectiveRange /int.Parse(AllMaxDate[3]);
        AttackSliderText.text = "" + now_attack;
        CapacitySliderText.text = "" + now_capacity;
        SpeedSliderText.text = "" + now_speed;
        EffectiveThrowSliderText.text = "" + now_EffectiveRange;
        // An attack of zero shows a full bar instead of an empty one; the other bars keep a zero
        // fill.
        if (attackFill == 0){ attackFill = 1f; }
        AttackSlider.value = attackFill;
        CapacitySlider.value = capacityFill;
        SpeedSlider.value = speedFill;
        EffectiveThrowSlider.value = rangeFill;
        NameOfThisGun.text = DateManager.GetInstance.SomeGunsSomeDate(index, (int)DateManager.TagOgGunDate.Name);
        // The buy button has three looks: locked when the gun is above MaxGunNow, in use when it
        // equals useingGun, and selectable otherwise.
        if (index > UserFileData.GetInstance().GetIntForKey("MaxGunNow"))
        {
            BuyBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("unlockGun");
        }
        else if (index == UserFileData.GetInstance().GetIntForKey("useingGun"))
        {
            BuyBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("usingGun");
        }
        else
        {
            BuyBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("changeGun");
        }
        // The 3D model shown alongside the panel is switched to the same gun.
        ChoseGunModel.M_inatance.ChangeModel(index);
    }
}
