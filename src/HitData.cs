/*
 * Serializable ray-test result; the default values describe a miss, with distance at infinity.
 */
using UnityEngine;

[System.Serializable]
public class HitData {
    public bool result;//true射线检测到物体，false射线什么都没有检测到
    public Vector3 direction = Vector3.up;
    public Vector3 position = Vector3.zero;
    public float distance = float.PositiveInfinity;
    public GameObject gameObject;
}
