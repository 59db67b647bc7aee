/// <summary>
/// 计时器回调: the timer's parameter, how many times it has fired, and the time elapsed since it
/// last fired.
/// </summary>
public delegate void TimeCallBack(object param, int count, float timeElapse);
