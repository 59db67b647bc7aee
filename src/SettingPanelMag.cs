/*
 * Shows a settings pop-up with three toggles: music, sound effects and vibration. Each is saved
 * per player as a bool through UserFileData. Controls are found and wired on the first Display
 * only. After that, every Display calls the three methods with no change flag, so the buttons
 * redraw from the saved values. A click passes true, which flips the saved flag, applies it to
 * SoundManager for music and effects, and then redraws. In all three keys, a saved true means the
 * feature is off.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
public class SettingPanelMag : BaseUIForm
{

    private Button CloseBut, SoundMag;
    private Image IconSound;
    private Text StateSound;
    private Button SoundEffectsBut;
    private Image IconEffects;
    private Text StateEffects;
    private Button ShackBut;
    private Image IconShack;
    private Text StateShack;
    /// <summary>
    /// Keeps the lookups and listener wiring to the first Display, so reopening does not add
    /// duplicate click handlers.
    /// </summary>
    private bool isFirstOpen;
    public override void Display()
    {
        base.Display();
        if (!isFirstOpen)
        {
            isFirstOpen = true;
            var thisGam = gameObject;
            CloseBut = GameTool.GetTheChildComponent<Button>(thisGam, "Return");
            SoundMag = GameTool.GetTheChildComponent<Button>(thisGam, "Sound");
            IconSound = GameTool.GetTheChildComponent<Image>(SoundMag.gameObject, "Icon");
            StateSound = GameTool.GetTheChildComponent<Text>(SoundMag.gameObject, "Text");
            SoundEffectsBut = GameTool.GetTheChildComponent<Button>(thisGam, "SoundEffects");
            IconEffects = GameTool.GetTheChildComponent<Image>(SoundEffectsBut.gameObject, "Icon");
            StateEffects = GameTool.GetTheChildComponent<Text>(SoundEffectsBut.gameObject, "Text");
            ShackBut = GameTool.GetTheChildComponent<Button>(thisGam, "Shack");
            IconShack = GameTool.GetTheChildComponent<Image>(ShackBut.gameObject, "Icon");
            StateShack = GameTool.GetTheChildComponent<Text>(ShackBut.gameObject, "Text");
            CloseBut.onClick.AddListener(delegate
            {
                // ShowModel is broadcast before the form closes.
                Messenger.Broadcast("ShowModel");
                UIManager.GetInstance().CloseUIForms("SettingPanel");
            });
            SoundMag.onClick.AddListener(delegate
            {
                soundMag(true);
            });
            SoundEffectsBut.onClick.AddListener(delegate
            {
                SoundEffectsMag(true);
            });
            ShackBut.onClick.AddListener(delegate
            {
                ShackButMAg(true);
            });                        
        }
        // These calls have no change flag, so they only redraw the three buttons from the stored
        // values each time the panel opens.
        soundMag();
        SoundEffectsMag();
        ShackButMAg();
    }
    /// <summary>
    /// A saved true means music is off. Flipping true to false turns music on and switches to track
    /// 120047. Flipping false to true turns music off.
    /// </summary>
    private void soundMag(bool isChange = false)
    {
        if (isChange)
        {
            if (UserFileData.GetInstance().GetBoolForKey("SoundValue"))
            {
                UserFileData.GetInstance().SetBoolForKey("SoundValue", false);
                SoundManager.Instance.SetMusicActive(true);
                SoundManager.Instance.SwitchMusic(120047);
            }
            else
            {
                UserFileData.GetInstance().SetBoolForKey("SoundValue", true);
                SoundManager.Instance.SetMusicActive(false);
            }
        }
        // The key is read again after any flip, so the button always matches the saved value. For
        // example, if the saved value is false, a click stores true, stops the music and shows the
        // 关 (off) label with the disabled-style sprite.
        if (UserFileData.GetInstance().GetBoolForKey("SoundValue"))
        {
            SoundMag.image.sprite= FactoryManager.assetFactory.LoadTaskSprite("wufadianji");
            IconSound.sprite= FactoryManager.assetFactory.LoadTaskSprite("yinyue_guan");
            StateSound.text = "关";
        }
        else
        {
            SoundMag.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("kedianji");
            IconSound.sprite = FactoryManager.assetFactory.LoadTaskSprite("yinyue_kai");
            StateSound.text = "开";
        }
    }
    /// <summary>
    /// Uses the same convention as music under the "SoundEffects" key, where true means effects are
    /// off. It toggles SoundManager's sound flag but switches no track.
    /// </summary>
    private void SoundEffectsMag(bool Ischange = false)
    {
        if (Ischange )
        {
            if (UserFileData.GetInstance().GetBoolForKey("SoundEffects"))
            {
                UserFileData.GetInstance().SetBoolForKey("SoundEffects", false);
                SoundManager.Instance.SetSoundActive(true);
            }
            else
            {
                UserFileData.GetInstance().SetBoolForKey("SoundEffects", true);
                SoundManager.Instance.SetSoundActive(false);
            }            
        } 
        if (UserFileData.GetInstance().GetBoolForKey("SoundEffects"))
        {
            SoundEffectsBut.image.sprite= FactoryManager.assetFactory.LoadTaskSprite("wufadianji");
            IconEffects.sprite= FactoryManager.assetFactory.LoadTaskSprite("yinxiao_guan");
            StateEffects.text = "关";
        }
        else
        {
            SoundEffectsBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("kedianji");
            IconEffects.sprite = FactoryManager.assetFactory.LoadTaskSprite("yinxiao_kai");
            StateEffects.text = "开";
        }


    }
    /// <summary>
    /// Only flips and redraws the stored "Shock" flag; nothing here calls the device, so whatever
    /// reads "Shock" elsewhere decides whether vibration happens.
    /// </summary>
    private void ShackButMAg(bool ISChange = false)
    {
        if (ISChange)
        {
            if (UserFileData.GetInstance().GetBoolForKey("Shock"))
            {
                UserFileData.GetInstance().SetBoolForKey("Shock", false);
            }
            else
            {
                UserFileData.GetInstance().SetBoolForKey("Shock", true);
            }
        }  
        if (UserFileData.GetInstance().GetBoolForKey("Shock"))
        {
            ShackBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("wufadianji");
            IconShack.sprite = FactoryManager.assetFactory.LoadTaskSprite("zhendong_guan");
            StateShack.text = "关";
        }
        else
        {
            ShackBut.image.sprite = FactoryManager.assetFactory.LoadTaskSprite("kedianji");
            IconShack.sprite = FactoryManager.assetFactory.LoadTaskSprite("zhendong_kai");
            StateShack.text = "开";
        }
    }
    /// <summary>
    /// Awake sets only the form type; all child lookups wait until the first Display.
    /// </summary>
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
    }
}
