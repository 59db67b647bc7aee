// Stand-in for DOTween's easing (DG.Tweening.Core.Easing): src never sets an ease, so every tween
// has DOTween's default ease, OutQuad, computed here.
namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        // The eased fraction (0 at time 0, 1 at time duration).
        public static float Evaluate(float time, float duration)
        {
            if (duration <= 0) return 1;
            float t = time / duration;
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            return -t * (t - 2);
        }
    }
}
