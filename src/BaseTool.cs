/// <summary>
/// The phone's own services, one implementation a platform (AndroidTool).
/// </summary>
public interface BaseTool
{
    /// <summary>
    /// 震动
    /// </summary>
    /// <param name="time">毫秒</param>
    void Vibrate(int time);
}
