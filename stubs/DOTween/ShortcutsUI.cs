// Stand-in for DOTween's UI module (DOTweenModuleUI): fades of CanvasGroup and Graphic (Image,
// Text), with the component as the tween's target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(() => target.alpha, a => target.alpha = a, endValue, duration, FloatPlug.Instance, target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color, c => target.color = c, new Color(0, 0, 0, endValue), duration, ColorPlug.Instance, target);
        }
    }
}
