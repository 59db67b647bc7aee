/*
 * On start, finds the First component among its children, inactive ones included, and activates it
 * only on the first run, saving a flag so later runs skip it.
 */
using UnityEngine;
using DG.Tweening;
using GameFrameWork;
using UnityEngine.UI;

public class Manger : MonoBehaviour
{
    private First firstDanda;
    // Use this for initialization
    void Start()
    {
        firstDanda = transform.GetComponentInChildren<First>(true);
        
        if (!UserFileData.GetInstance().GetBoolForKey("FistDandan"))
        {
            UserFileData.GetInstance().SetBoolForKey("FistDandan", true);
            firstDanda.gameObject.SetActive(true);
        }
    }

   
}
