/// <summary>
/// 循环模式
/// </summary>
public enum TweenLoopType
{
    Once,//只执行一次
    Loop,//循环
    PingPong,//往复
}
