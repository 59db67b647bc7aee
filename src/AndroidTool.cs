/*
 * Calls a Vibrate method on the current Android activity, passing the duration through.
 */
using UnityEngine;

public class AndroidTool : BaseTool
{

    private AndroidJavaObject ajc;

    public AndroidTool()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Vibrate(int time)
    {
        ajc.Call("Vibrate", time);
    }
}
