/*
 * Runs the pause menu. On first display it finds its buttons and each button's "CloseSound"
 * indicator image and wires the clicks; every display then re-syncs the three indicators from
 * saved flags. The three toggle methods share one shape: with no argument they only show or hide
 * the indicator to match the stored flag, and with true they flip the stored flag and the
 * indicator, and for music and effects also the SoundManager state. Resume and main-menu both
 * close the "suspendPanel" form; resume also restores player control and unpauses monsters.
 */
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class SuspendMag : BaseUIForm
{
    /// <summary>
    /// Guards the one-time lookup and listener wiring, so repeated displays don't stack duplicate
    /// click handlers.
    /// </summary>
    private bool IsFirstGame;

    private Button SoundBut;
    private Button SoundEffects;
    private Button ShackBut;
    private Button StartBut;
    private Button MainBut;

    private GameObject CloseSound;
    private GameObject CloseSoundEffects;
    private GameObject CloseShackBut;
    /// <summary>
    /// Cached from GameScript.Instance on first display; MainButMag calls RestoreInitial on it.
    /// </summary>
    private GameScript gameScripts;
    public override void Display()
    {
        base.Display();

        if (!IsFirstGame)
        {
            IsFirstGame = true;
            var thisSelf = this.gameObject;
            gameScripts = GameScript.Instance;
            SoundBut = GameTool.GetTheChildComponent<Button>(thisSelf, "Sound");
            SoundEffects = GameTool.GetTheChildComponent<Button>(thisSelf, "SoundEffects");
            ShackBut = GameTool.GetTheChildComponent<Button>(thisSelf, "Shack");
            StartBut = GameTool.GetTheChildComponent<Button>(thisSelf, "Start");
            MainBut = GameTool.GetTheChildComponent<Button>(thisSelf, "main");

            // All three indicators are named "CloseSound", so each lookup is scoped to its own
            // button's object to tell them apart.
            CloseSound = GameTool.GetTheChildComponent<Image>(SoundBut.gameObject, "CloseSound").gameObject;
            CloseSoundEffects = GameTool.GetTheChildComponent<Image>(SoundEffects.gameObject, "CloseSound").gameObject;
            CloseShackBut = GameTool.GetTheChildComponent<Image>(ShackBut.gameObject, "CloseSound").gameObject;


            SoundBut.onClick.AddListener(() =>
            {
                soundMag(true);
            });
            SoundEffects.onClick.AddListener(() =>
            {
                SoundEffectsMag(true);
            });
            ShackBut.onClick.AddListener(() =>
            {
                ShackButMAg(true);
            });
            StartBut.onClick.AddListener(StartMag);
            MainBut.onClick.AddListener(MainButMag);
        }

        // Runs on every display, not just the first, so the indicators match flags that changed
        // while the panel was hidden.
        soundMag();
        SoundEffectsMag();
        ShackButMAg();
    }

    void soundMag(bool isChange = false)
    {
        // A stored true for "SoundValue" means music is off and the indicator is shown; a click
        // then turns music on, stores false and hides it. From false, a click mutes, stores true
        // and shows it.
        if (UserFileData.GetInstance().GetBoolForKey("SoundValue"))
        {
            CloseSound.SetActive(true);
            if (isChange)
            {
                //打开声音
                SoundManager.Instance.SetMusicActive(true);
                UserFileData.GetInstance().SetBoolForKey("SoundValue", false);
                CloseSound.SetActive(false);
                SoundManager.Instance.SwitchMusic(120046);
            }
        }
        else
        {
            CloseSound.SetActive(false);
            if (isChange)
            {
                SoundManager.Instance.SetMusicActive(false);
                CloseSound.SetActive(true);
                //关闭声音
                UserFileData.GetInstance().SetBoolForKey("SoundValue", true);
            }

        }
    }
    void SoundEffectsMag(bool isChange = false)
    {
        // Same inverted meaning as "SoundValue": true means effects are off.
        if (UserFileData.GetInstance().GetBoolForKey("SoundEffects"))
        {
            CloseSoundEffects.SetActive(true);
            if (isChange)
            {
                UserFileData.GetInstance().SetBoolForKey("SoundEffects", false);
                SoundManager.Instance.SetSoundActive(true);
                CloseSoundEffects.SetActive(false);

            }
        }
        else
        {
            CloseSoundEffects.SetActive(false);
            if (isChange)
            {
                SoundManager.Instance.SetSoundActive(false);

                UserFileData.GetInstance().SetBoolForKey("SoundEffects", true);
                CloseSoundEffects.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Unlike the two sound toggles, this one calls nothing on SoundManager; it only flips the
    /// "Shock" flag and its indicator.
    /// </summary>
    void ShackButMAg(bool isChange = false)
    {
        //震动开关
        if (UserFileData.GetInstance().GetBoolForKey("Shock"))
        {
            CloseShackBut.SetActive(true);
            if (isChange)
            {
                UserFileData.GetInstance().SetBoolForKey("Shock", false);
                CloseShackBut.SetActive(false);

            }
        }
        else
        {
            CloseShackBut.SetActive(false);
            if (isChange)
            {
                UserFileData.GetInstance().SetBoolForKey("Shock", true);
                CloseShackBut.SetActive(true);
            }
        }
    }
    void StartMag()
    {
        Messenger.Broadcast("suspendEnd");
        PlayerMag.canBeControlled = true;
        UIManager.GetInstance().CloseUIForms("suspendPanel");
        MonsterManager.Instance.SetPauseStatus(false);
    }
    void MainButMag()
    {
        UIManager.GetInstance().CloseUIForms("suspendPanel");
        // The form is closed first, then RestoreInitial runs on the GameScript cached at first
        // display.
        gameScripts.RestoreInitial();
    }
}
