/*
 * Keeps the GameObject it is attached to alive across scene loads from its Awake on.
 */
using UnityEngine;

public class DontDestroyOnLoadObject : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
