/*
 * Runs a fixed tutorial overlay that animates a hand image, either sliding it from a start point
 * to an end point on a loop or pulsing it in place at a target. Starting either animation stops
 * the other, so one tween drives the hand at a time. Child lookups wait until the first Display,
 * so MoveTweenEvent, TwinkleTweenEvent and TextShow rely on Display having run. Other code reaches
 * the panel through the static M_instance or stops an animation with the "StopMoveTweenJiaocheng"
 * and "StopTwinkleTweenJiaocheng" messages. Hiding kills both tweens.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class NoviceGuidePanel : BaseUIForm
{
    private Transform HandIma;
    private GameObject TipTittle;
    private Text TipText;
    /// <summary>
    /// Guards the one-time child lookup in Display.
    /// </summary>
    private bool isFirstOpen = false;
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static NoviceGuidePanel M_instance;
    private Tween MoveTween;
    private Tween TwinkleTween;
    private CanvasGroup HandImaGroup;
    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Fixed;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UI_IsCanBack = true;
        M_instance = this;

        Messenger.AddListener("StopMoveTweenJiaocheng",StopMoveTween);

        Messenger.AddListener("StopTwinkleTweenJiaocheng", StopTwinkleTween);
    }
    public override void Display()
    {
        base.Display();
        if (isFirstOpen == false)
        {
            isFirstOpen = true;
            GameObject NoviceGuidePanel = this.gameObject;
            HandIma = GameTool.GetTheChildComponent<Image>(NoviceGuidePanel, "hand").transform;
            TipTittle = GameTool.GetTheChildComponent<RectTransform>(NoviceGuidePanel, "TipTittleGam").gameObject;
            TipText = GameTool.GetTheChildComponent<Text>(NoviceGuidePanel, "TipText");
            // Looked up from the same child name, "hand", as HandIma.
            HandImaGroup = GameTool.GetTheChildComponent<CanvasGroup>(NoviceGuidePanel, "hand");
        }
    }
    public override void Hiding()
    {
        base.Hiding();
        MoveTween.Kill(false);
        TwinkleTween.Kill(false);
    }
    public void MoveTweenEvent(Vector3 StartPos,Vector3 EndPos)
    {
        // Clears any 150° tilt left by a flipped TwinkleTweenEvent.
        HandImaGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // Stops a running pulse and restores the default alpha and scale, so the slide starts from
        // a normal-sized hand.
        if (TwinkleTween != null && TwinkleTween.IsPlaying())
        {
            TwinkleTween.Kill(false);
            HandImaGroup.alpha = 1;
            HandImaGroup.transform.localScale = new Vector3(1, 1, 1);
        }
        // A move still looping from an earlier call is stopped, so only one drives the hand.
        MoveTween.Kill(false);
        // Each loop shows the hand at StartPos, moves it to EndPos over 1.5s and hides it, then
        // starts again. Positions are world space because position is used, not localPosition.
        MoveTween = DOTween.Sequence().
       PrependCallback((() =>
       {
           HandIma.gameObject.SetActive(true);
           HandIma.position = StartPos;
       })).
       Append(HandIma.DOMove(EndPos,1.5f)).
       AppendCallback((() =>
       {
           HandIma.gameObject.SetActive(false);
       })).
       SetLoops(-1);
    }
    public void TwinkleTweenEvent(Vector3 TargetPos, bool IsFlip = false)
    {
        // A pulse still looping from an earlier call is stopped; the scale is reset below.
        TwinkleTween.Kill(false);
        HandImaGroup.transform.localScale = new Vector3(1, 1, 1);
        if (IsFlip)
        {
            // A flipped pulse tilts the hand 150° about Z.
            HandImaGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 150));
        }
        else
        {
            HandImaGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        // A running slide is stopped so it doesn't fight the pulse over the hand's position.
        if (MoveTween != null && MoveTween.IsPlaying())
        {
            MoveTween.Kill(false);
        }

        // Each loop scales the hand from 1 to 1.5 and back, 0.5s each way. The zero-length
        // interval adds no delay.
        TwinkleTween = DOTween.Sequence().
        PrependCallback((() =>
        {
            HandIma.position = TargetPos;
            HandIma.gameObject.SetActive(true);
        })).
        Append(HandImaGroup.transform.DOScale(1.5f, 0.5f)).
        AppendInterval(0f).
        Append(HandImaGroup.transform.DOScale(1, 0.5f)).
        SetLoops(-1);

    }
   
    /// <summary>
    /// Message handler: stops the slide and hides the hand.
    /// </summary>
    void StopMoveTween()
    {
        MoveTween.Kill(false);
        HandIma.gameObject.SetActive(false);
    }
    /// <summary>
    /// Message handler: stops the pulse and hides the hand.
    /// </summary>
    void StopTwinkleTween()
    {
        TwinkleTween.Kill(false);
        HandIma.gameObject.SetActive(false);
    }
    public void TextShow(string TittleStr)
    {
        TipText.text = TittleStr;
    }
}
