/*
 * Runs the newbie guide through messages. Awake subscribes six message names. Each handler shows
 * the "NoviceGuide" panel and then broadcasts the event for its tutorial step. Three of the steps
 * are only broadcast when the saved "RecordOfGeneralModel" count equals 1, one when it equals 2,
 * and the synthesis and endless steps always fire. GameScript broadcasts "NoviceGuide" once the
 * game start finishes.
 */
using GameFrameWork;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏新手引导脚本
/// </summary>
public class NoviceGuideScripts : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("NoviceGuide", FirstGameToPlay);
        Messenger.AddListener("StarJudgment", StarJudgment);
        Messenger.AddListener("MissileChangingJudgement", MissileChangingJudgement);
        Messenger.AddListener("PurchaseGuidance", PurchaseGuidance);
        Messenger.AddListener("SynthesisGuidance", SynthesisGuidance);
        Messenger.AddListener("EndlessUnlock", EndlessUnlock);
    }

    /// <summary>
    /// 第一次进入游戏的情况
    /// </summary>
    void FirstGameToPlay()
    {
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        // The panel is shown for any record value, but only a record of 1 starts the first-play
        // step.
        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 1)
        {
            Messenger.Broadcast("PlayGameOne");
            print("初进游戏");
        }
    }

    /// <summary>
    /// 准星判断
    /// </summary>
    void StarJudgment()
    {
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 1)
        {
            Messenger.Broadcast("StartStarJudgment");
            print("准星判断");
        }

    }
    /// <summary>
    /// 存档次数==1 拾取枪械教学
    /// </summary>
    void MissileChangingJudgement()
    {
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 1)
        {
            Messenger.Broadcast("LoadingEvent");
        }
    }

    /// <summary>
    /// 第二次担保游戏的购买引导
    /// </summary>
    void PurchaseGuidance()
    {
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        // Gated on a record of 2, unlike the steps above that require 1.
        if (UserFileData.GetInstance().GetIntForKey("RecordOfGeneralModel") == 2)
        {
            Messenger.Broadcast("PurchaseGuidanceEvent");
        }
    }
    /// <summary>
    /// 合成界面教学
    /// </summary>
    void SynthesisGuidance()
    {
        // No save check, so this step fires every time the message arrives.
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        Messenger.Broadcast("SynthesisGuidanceEvent");
    }

    /// <summary>
    /// 无尽模式解锁界面
    /// </summary>
    void EndlessUnlock()
    {
        UIManager.GetInstance().ShowUIForms("NoviceGuide", "uilayer_1");
        Messenger.Broadcast("EndlessUnlockEvent");
    }
}
