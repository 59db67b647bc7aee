/*
 * Shows the player's chosen gun model on a turntable while a "ShowModel"/"CloseModel" message pair
 * toggles it on and off. On show, it reads the saved "useingGun" index and calls ChangeModelOfGun.
 * That method finds the gun's model id, then its prefab name and scale in the model CSV. It loads
 * the prefab under the DOTweenAnimation child, removes any other model there and broadcasts
 * "ChangeMainName". getGam caches the child references, and only ChangeModelOfGun calls it, so the
 * rotate and move helpers need a model change first.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;

public class ModelRotate : MonoBehaviour
{
    private GameObject GunModel;
    public GameObject baseModel;

    private Transform Gamparent;
    private DOTweenAnimation RoateGameGun;
    private Tween RotateTrans;
    /// <summary>
    /// Caches the first DOTweenAnimation under this object and the child named "ParentGam"; both
    /// stay null until ChangeModelOfGun first runs.
    /// </summary>
    private void getGam()
    {
        RoateGameGun = transform.GetComponentInChildren<DOTweenAnimation>();
        Gamparent = transform.Find("ParentGam");
    }

    void Start()
    {
        Messenger.AddListener("ShowModel", ShowThis);
        Messenger.AddListener("CloseModel", Closethis);
    }
    
    /// <summary>
    /// This and ToPlayRotate both toggle the same tween, so they only pause and resume as named
    /// when called in strict alternation.
    /// </summary>
    public void ToStopRotate()
    {
        RoateGameGun.tween.TogglePause();
    }
    public void ToPlayRotate()
    {
        RoateGameGun.tween.TogglePause();
    }

    public void TweenMove()
    {
        // Slides the parent to world x -5 in 0.3 s and, once there, back to x 0 in another 0.3 s.
        Gamparent.DOMoveX(-5, 0.3f).OnComplete(delegate () {
            Gamparent.DOMoveX(0, 0.3f);
        });
    }

    public void ChangeModelOfGun(int indexOfGun)
    {
        // Two lookups: the gun index gives a model id from DateManager, and that id keys the CSV
        // rows for prefab name and scale.
        string idOfGun = DateManager.GetInstance.SomeGunsSomeDate(indexOfGun,(int)DateManager.TagOgGunDate.Model);//某个枪的id 
        string prefabNmae = ModelCsvDate.Getinstance().ValueGet(idOfGun,ModelCsvDate.TagOfCSV.Name);//某个枪的prefab名字   1  
        float scale = float.Parse(ModelCsvDate.Getinstance().ValueGet(idOfGun, ModelCsvDate.TagOfCSV.Roportion));//某个枪的缩放   1
        if (!RoateGameGun) getGam();
        // The loaded model is named after its prefab, so a first child with the same name means
        // this gun is already shown and nothing is reloaded.
        if(RoateGameGun.transform.childCount >= 1 && RoateGameGun.transform.GetChild(0).name == prefabNmae)
        {
            return;
        }
         GameObject gam;
         gam = FactoryManager.assetFactory.ShowGunsLoad(prefabNmae);//加载这个枪
         gam.name = prefabNmae;
         gam.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
         // Passing false keeps the local rotation set above and lets the next lines set local
         // position and scale relative to the turntable.
         gam.transform.SetParent(RoateGameGun.transform, false);
         gam.transform.localPosition = Vector3.zero;
         ModelCsvDate.Getinstance().ValueGet(DateManager.GetInstance.SomeGunsSomeDate(indexOfGun,(int)DateManager.TagOgGunDate.Model), 
             ModelCsvDate.TagOfCSV.Name);
         gam.transform.localScale = Vector3.one* scale;
         gam.SetActive(true);

        // Destroy takes effect at frame end, so childCount and indices stay stable while this loop
        // removes every child except the new model.
        for (int i = 0; i < RoateGameGun.transform.childCount; i++)
        {
            if(RoateGameGun.transform.GetChild(i).name != prefabNmae)
            {
                Destroy(RoateGameGun.transform.GetChild(i).gameObject);
            }
        }
        
        Messenger.Broadcast("ChangeMainName");
    }

    private void Closethis()
    {
        transform.gameObject.SetActive(false);
    }
    private void ShowThis()
    {
        transform.gameObject.SetActive(true);
        ChangeModelOfGun(UserFileData.GetInstance().GetIntForKey("useingGun"));
    }
}
