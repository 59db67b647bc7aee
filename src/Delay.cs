/*
 * Hides its GameObject when the component starts and shows it again after delayTime seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 1.0f;

    void Start()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
            // Invoke calls the method by its name, so DelayFunc must keep that name.
            Invoke("DelayFunc", delayTime);
        }
    }

    void DelayFunc()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(true);
        }
    }

}
