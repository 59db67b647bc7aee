/*
 * Lazily created singleton that survives scene loads and passes vibration requests to an
 * AndroidTool, which it builds in Awake.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{

    private static SDKManager instance;

    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first access; AddComponent runs Awake, so baseTool is set before
                // Vibrate can be called.
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    private static BaseTool baseTool;

    void Awake()
    {
            baseTool = new AndroidTool();
    }

    public void Vibrate(int time)
    {
        baseTool.Vibrate(time);
    }
}
