/*
 * Measures and shows the frame rate. Update counts frames and, about every half second of game
 * time, divides the count by the real time elapsed since the last reading. OnGUI draws the result
 * at the top centre of the screen. Awake asks for a target of 100 frames per second.
 */
using DG.Tweening;
using UnityEngine;
public class FpsShow : MonoBehaviour
{
    //上次刷新帧率的时间。  
    private float m_LastUpdateShowTime = 0f;
    //帧数更新间隔时间  
    private readonly float m_UpdateShowDeltaTime = 0.01f;
    //输出的帧数计数（用于计算这一阵间隔时间内，一共运行了多少帧）  
    private int m_FrameUpdate = 0;
    //帧数  
    private float m_FPS = 0;

    GUIStyle style;


    private void Awake()
    {
        Application.targetFrameRate = 100;
    }
    private void Start()
    {
        //初始化时间  
        this.m_LastUpdateShowTime = Time.realtimeSinceStartup;

         style = new GUIStyle();

        style.fontSize = 30;
    }

    float timede = 0;
    void Update()
    {
        //刷新这段时间内正常更新的帧数  
        this.m_FrameUpdate++;
        timede += Time.deltaTime;
        //当前时间超过上次刷新时间 一定间隔后,刷新一次帧率  
        if ((Time.realtimeSinceStartup - this.m_LastUpdateShowTime) >= this.m_UpdateShowDeltaTime && timede >= .5f)
        {
            timede = 0;
            //帧数 = 这一段时间的总帧数 / 这一阵消耗的时间.  
            this.m_FPS = this.m_FrameUpdate / (Time.realtimeSinceStartup - this.m_LastUpdateShowTime);
                //清理掉计数,并为下一轮计数做准备.  
            this.m_FrameUpdate = 0;
            this.m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
    }
    private void OnGUI()
    {
        GUI.Label(new Rect(Screen.width/2,0, 200, 200), "FPS: " + m_FPS,style);
    }
}
