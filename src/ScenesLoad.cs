/*
 * Loads level scenes by ScenesType through one persistent loader object, runs a callback when
 * done, and asks the asset factory for the scene's effects. A repeat request for the scene already
 * loaded skips loading and runs the callback at once.
 */
using System.Collections;
using System.Collections.Generic;
using System; 
using UnityEngine;
using UnityEngine.SceneManagement;


public enum ScenesType
{
    SenLin,
    HaiAn,
    FeiXu, //废墟
    Xuedi,
    XueDiYe
}

public class ScenesLoad : MonoBehaviour 
{  
	private Dictionary<ScenesType, string> scenesDic = new Dictionary<ScenesType, string>();

	private static ScenesLoad instance; 

    private Action finishCallBack; 

    public string currentLevelName;

    private void Awake()
    {
        scenesDic[ScenesType.SenLin] = "ceshi";
        scenesDic[ScenesType.HaiAn] = "shatan";
        scenesDic[ScenesType.FeiXu] = "Ruins";
        scenesDic[ScenesType.Xuedi] = "xuedi";
		scenesDic[ScenesType.XueDiYe] = "xiudi_yejin";
	}

 

    public static void LoadLevel(ScenesType scenesType, Action finishCallBack)
    {
        PlayerPrefs.Save();
        if (instance == null)
        {
            // AddComponent runs Awake immediately, so scenesDic is filled before Load reads it.
            // DontDestroyOnLoad keeps the loader and currentLevelName alive across the loads it
            // starts.
            instance = new GameObject("ScenesLoad").AddComponent<ScenesLoad>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.Load(scenesType, finishCallBack);   
    }

    private void Load(ScenesType scenesType, Action finishCallBack)
    {
        string levelName = scenesDic[scenesType]; 
        if (string.IsNullOrEmpty(currentLevelName) ||  currentLevelName != levelName)
        {
            currentLevelName = levelName;
            this.finishCallBack = finishCallBack;
            StartCoroutine(LoadScnesSync()); 
        }
        else if (finishCallBack != null)
        {

            finishCallBack();
        }
         
    }

    IEnumerator LoadScnesSync()
    {
        var async = SceneManager.LoadSceneAsync(currentLevelName);
        yield return async;
        FactoryManager.assetFactory.ScenceGame(currentLevelName.ToLower());		//获取该场景中的特效
		if (finishCallBack != null)
		{
			Action action = finishCallBack;
			// The field is cleared before the callback runs, so a callback that starts another
			// load can store its own callback without it being wiped.
			finishCallBack = null;
		      

            action(); 
            }
        
    }
    
}
