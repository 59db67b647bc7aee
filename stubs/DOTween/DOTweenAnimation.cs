// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening), as src uses it: ModelRotate
// pauses and plays its tween. In Unity the tween is made from the animation chosen in the prefab's
// inspector; the prefabs are missing and nothing here chooses one, so, as on a DOTweenAnimation
// with no animation, the tween is null, and pausing or playing it does nothing.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        [NonSerialized] public Tween tween;
    }
}
