/*
 * Destroys its own GameObject destroyDelay seconds after the component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedDestroyController : MonoBehaviour
{
    public float destroyDelay = 2.5f;


    void Start()
    {
        StartCoroutine(DelayedDestroy());
    }
    protected IEnumerator DelayedDestroy()
    {
        // Scaled time: while timeScale is 0 the wait does not end, and deactivating the object
        // stops the coroutine.
        yield return new WaitForSeconds(destroyDelay);
        Destroy(gameObject);
    }
}
