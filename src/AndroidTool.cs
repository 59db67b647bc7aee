/*
 * Calls a Vibrate method on the current Android activity, passing the duration through.
 */
using UnityEngine;

public class AndroidTool : BaseTool
{

    private AndroidJavaObject activity;

    public AndroidTool()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Vibrate(int time)
    {
        activity.Call("Vibrate", time);
    }
}
