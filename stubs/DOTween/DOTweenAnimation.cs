// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening): an inspector-set tween on its
// own object (or on the component in 'target'), made in Awake (or in Start if the fields were only
// filled after Awake), played at once unless autoPlay is off, and killed with the component.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.None;
        // The tweened component; null: this object's Transform (Move, Rotate, Scale) or its
        // CanvasGroup / Graphic (Fade, Color).
        public Component target;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill = true;
        public bool autoPlay = true;
        public bool autoGenerate = true;
        public bool isActive = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        public RotateMode optionalRotationMode = RotateMode.Fast;

        [NonSerialized] public Tween tween;
        [NonSerialized] bool tweenCreated;

        void Awake()
        {
            if (isActive && autoGenerate && animationType != DOTweenAnimationType.None) CreateTween();
        }

        void Start()
        {
            if (!tweenCreated && isActive && autoGenerate && animationType != DOTweenAnimationType.None) CreateTween();
        }

        void OnDestroy()
        {
            if (tween != null) tween.Kill();
            tween = null;
        }

        // Makes (or remakes) the tween from the fields.
        public void CreateTween()
        {
            if (tween != null) { tween.Kill(); tween = null; }
            tweenCreated = true;
            Transform tr = target as Transform ?? (target != null ? target.transform : transform);
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = tr.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = tr.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = tr.DORotate(endValueV3, duration, optionalRotationMode); break;
                case DOTweenAnimationType.LocalRotate: tween = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode); break;
                case DOTweenAnimationType.Scale: tween = tr.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Fade:
                    {
                        CanvasGroup cg = target as CanvasGroup ?? (target == null ? GetComponent<CanvasGroup>() : null);
                        Graphic g = target as Graphic ?? (target == null ? GetComponent<Graphic>() : null);
                        if (cg != null) tween = cg.DOFade(endValueFloat, duration);
                        else if (g != null) tween = g.DOFade(endValueFloat, duration);
                        break;
                    }
                case DOTweenAnimationType.Color:
                    {
                        Graphic g = target as Graphic ?? (target == null ? GetComponent<Graphic>() : null);
                        if (g != null) tween = g.DOColor(endValueColor, duration);
                        break;
                    }
            }
            if (tween == null)
            {
                if (animationType != DOTweenAnimationType.None) Debug.LogWarning("DOTweenAnimation on " + name + ": nothing to tween for " + animationType);
                return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill).SetUpdate(isIndependentUpdate);
            if (isRelative) tween.SetRelative();
            if (isFrom && tween is Tweener tw) tw.From();
            if (!string.IsNullOrEmpty(id)) tween.SetId(id);
            if (!autoPlay) tween.Pause();
        }

        public void DOPlay() { tween.Play(); }
        public void DOPause() { tween.Pause(); }
        public void DOTogglePause() { tween.TogglePause(); }
        public void DOPlayForward() { tween.PlayForward(); }
        public void DOPlayBackwards() { tween.PlayBackwards(); }
        public void DORewind() { tween.Rewind(); }
        public void DORestart() { DORestart(false); }
        public void DORestart(bool fromHere)
        {
            if (tween == null || !tween.IsActive()) { CreateTween(); tween.Play(); return; }
            tween.Restart();
        }
        public void DOComplete() { tween.Complete(); }
        public void DOKill() { tween.Kill(); tween = null; }
    }
}
