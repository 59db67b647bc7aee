/*
 * Loading screen that loads the scene named by DateOfLoading in the background and shows a
 * smoothed progress bar. Start finds the UI, frees unused assets and starts the load with scene
 * activation held back. Update eases the slider toward the load progress and allows activation
 * once the bar reads 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Loading : MonoBehaviour
{
    private AsyncOperation scenasynce;
    private string ScenceNameNext;
    private float target_value;
    Slider slider_demo;
    Text text_ui;
    void Init()
    {
        slider_demo = transform.Find("Slider").GetComponent<Slider>();
        text_ui = transform.Find("Text").GetComponent<Text>();
    }

    void Start()
    {
        Init();
        LoadScen();

    }
    bool isStart = false;
    private float speed = 3f;
    void Update()
    {
        if (!isStart)
        {
            return;
        }
        target_value = scenasynce.progress;//progress 范围在 0~0.9 之间
    
        // While activation is held back, Unity stops progress at 0.9, so from 0.89 the target
        // becomes 1 to let the bar finish.
        if (scenasynce.progress >= 0.89)
        {
            target_value = 1;
        }
        if (target_value != slider_demo.value)
        {
            //插值运算 当前值和目标值之间
            slider_demo.value = Mathf.Lerp(slider_demo.value, target_value, Time.deltaTime * speed);
            // Lerp only approaches the target, so the value snaps once it is within 0.01; reaching
            // exactly 1 is what triggers activation.
            if (Mathf.Abs(slider_demo.value - target_value) < 0.01)
            {
                slider_demo.value = target_value;
            }
        }

        // Example: a value of 0.456 shows as "46%".
        text_ui.text = (slider_demo.value * 100).ToString("0") + "%";

        if ((slider_demo.value * 100) == 100)
        {
            scenasynce.allowSceneActivation = true;
        }
    }
    public void LoadScen()
    {
        ScenceNameNext = DateOfLoading.GetInstance().getNextname();
        //清除内存 之后做切换
        Resources.UnloadUnusedAssets();
        StartCoroutine("LoadScenceSpeed");
    }
    IEnumerator LoadScenceSpeed()
    {
        // The coroutine runs up to its first yield inside StartCoroutine, so scenasynce is set
        // before Update reads it.
        isStart = true;
        scenasynce = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(ScenceNameNext);
     scenasynce.allowSceneActivation = false;
        yield return scenasynce;
    }
}
