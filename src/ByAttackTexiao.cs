/*
 * Flashes the hit overlay: each Display activates the object, fades its CanvasGroup up to 0.8
 * alpha over 0.2 seconds, then starts a fade back to zero and deactivates it.
 */
using UnityEngine;
using GameFrameWork;
using DG.Tweening;

public class ByAttackTexiao : BaseUIForm{

    private CanvasGroup ChanColor;
    public override void Display()
    {
        base.Display();
        if (!ChanColor)
        {
            ChanColor = transform.GetComponent<CanvasGroup>();
        }

        transform.gameObject.SetActive(true);
        DOTween.Sequence().Append(ChanColor.DOFade(0.8f, 0.2f)).AppendCallback(() =>
        {
            ChanColor.DOFade(0, 0.2f);
        }).AppendCallback(() => {
            transform.gameObject.SetActive(false);
        });
    }
}
