/// <summary>
/// The curves a tween can follow; each name loads Resources/TweenAnimationData/TweenAnimationData_name.
/// </summary>
public enum TweenType
{
    Line,//匀速
    EasyIn,//渐快
    EasyInOut,//先快后慢
}
