// Stand-in for DOTween's UI module (DOTweenModuleUI): fades and colors of CanvasGroup and
// Graphic (Image, Text), with the component as the tween's target.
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
            var t = DOTween.Make(() => target.color, c => target.color = c, new Color(0, 0, 0, endValue), duration, ColorPlug.Instance, target);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(() => target.color, c => target.color = c, endValue, duration, ColorPlug.Instance, target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1) endValue = 1; else if (endValue < 0) endValue = 0;
            return DOTween.Make(() => target.fillAmount, f => target.fillAmount = f, endValue, duration, FloatPlug.Instance, target);
        }
    }
}
