/*
 * Shows a pop-up that compares two gun levels and lets the player take the second one by watching
 * a reward video. The "RandomUpdrage" message fills the two gun slots, and
 * "RandomUpdrageParameter" supplies the two callbacks, so the parameter message has to arrive
 * before the player can click. Return closes the form and runs FileCallBack. Confirm requests the
 * ad and closes the form. It runs CallBack only from the ad's reward callback.
 */
using DG.Tweening;
using GameFrameWork;
using System;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;

public class RandomUpgradePanelGam : BaseUIForm
{
    private Button ReturnBut;
    private Image GunOne, GunTwo;
    private Text GunOneName, GunOneLevel, GunTwoName, GunTwoLevel;
    private Button SureUpgrade;
    /// <summary>
    /// Guards the pulse tween so it is built once; each extra Display would otherwise start another
    /// endless sequence on the same button.
    /// </summary>
    private bool isFirstIn = true;
    private Action CallBack;
    private Action FileCallBack;
    private int UpGradeLevelNum;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.PopUp;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        GameObject thisGam = gameObject;
        ReturnBut = GameTool.GetTheChildComponent<Button>(thisGam, "ReturnBut");
        SureUpgrade = GameTool.GetTheChildComponent<Button>(thisGam, "SureUpgrade");
        GunOne = GameTool.GetTheChildComponent<Image>(thisGam, "GunOne");
        GunOneName = GameTool.GetTheChildComponent<Text>(GunOne.gameObject, "GunName");
        GunOneLevel = GameTool.GetTheChildComponent<Text>(GunOne.gameObject, "Level");
        GunTwo = GameTool.GetTheChildComponent<Image>(thisGam, "GunTwo");
        GunTwoName = GameTool.GetTheChildComponent<Text>(GunTwo.gameObject, "GunName");
        GunTwoLevel = GameTool.GetTheChildComponent<Text>(GunTwo.gameObject, "Level");
        ReturnBut.onClick.AddListener(delegate {
            UIManager.GetInstance().CloseUIForms("RandomUpgrade");
            FileCallBack();
        });
        // These are registered in Awake, so a message broadcast before this form first wakes is
        // not received.
        Messenger.AddListener<int, int>("RandomUpdrage", UpGradeLevel);
        Messenger.AddListener<Action, Action>("RandomUpdrageParameter", SetAction);
        SureUpgrade.onClick.AddListener(delegate {
            ADSSdkManager.Instance.ShowRewardAd(() =>
            {
                // The daily-video message and CallBack fire only once the ad's reward callback
                // runs.
                Messenger.Broadcast("WatchVideoThisDay");
                CallBack();
            });
            // The form closes right after the ad is requested, without waiting for the ad to
            // finish.
            UIManager.GetInstance().CloseUIForms("RandomUpgrade");
        });
    }
    public override void Display()
    {
        base.Display();
        // Each loop scales up to 1.1 over 0.5 s, then starts a separate 0.5 s shrink that runs
        // during the 1 s interval, so one cycle lasts 1.5 s and repeats forever.
        if (isFirstIn) { isFirstIn = false; DOTween.Sequence().Append(SureUpgrade.transform.DOScale(1.1f, 0.5f)).AppendCallback(delegate { SureUpgrade.transform.DOScale(1.0f, 0.5f); }).AppendInterval(1f).SetLoops(-1); }
    }
    private void UpGradeLevel(int InitialGrade, int StochasticGrade)
    {
        UpGradeLevelNum = StochasticGrade;
        // Labels read "lv." plus the level, so level 3 shows "lv.3"; the Icon column's value is
        // loaded as a sprite path and the Name column's value is shown as the name.
        GunOneLevel.text = "lv." + InitialGrade;
        GunTwoLevel.text = "lv." + StochasticGrade;
        string SpriteUrlOne = DateManager.GetInstance.SomeGunsSomeDate(InitialGrade, (int)DateManager.TagOgGunDate.Icon);
        GunOne.sprite = FactoryManager.assetFactory.LoadSprite(SpriteUrlOne);
        GunOneName.text = DateManager.GetInstance.SomeGunsSomeDate(InitialGrade, (int)DateManager.TagOgGunDate.Name);
        string SpriteUrlTwo = DateManager.GetInstance.SomeGunsSomeDate(StochasticGrade, (int)DateManager.TagOgGunDate.Icon);
        GunTwo.sprite = FactoryManager.assetFactory.LoadSprite(SpriteUrlTwo);
        GunTwoName.text = DateManager.GetInstance.SomeGunsSomeDate(StochasticGrade, (int)DateManager.TagOgGunDate.Name);
    }
    private void SetAction(Action action, Action Fileaction)
    {
        CallBack = action;
        FileCallBack = Fileaction;
    }
}
