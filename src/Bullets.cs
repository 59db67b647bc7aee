/*
 * Stores a bullet's start and end points and, once armed, places the object at the start, turns it
 * toward the end and activates it. Call setVec first and then setBoolFly; InstanNewBull re-arms
 * the bullet for reuse.
 */
using UnityEngine;

public class Bullets : MonoBehaviour
{

    /// <summary>
    /// Starts false and is set only by Start or InstanNewBull; GoFly acts only while it is true and
    /// clears it, so each arming allows one launch.
    /// </summary>
    private bool CanFly = false;
    private Vector3 StartPos;
    private Vector3 EndPos;
    private float TimeCunhuo;
    private Vector3 RotateForward;

    private PlayerMag playerMag;

    void Start()
    {
        playerMag = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMag>();
        CanFly = true;
    }

    void GoFly()
    {
        if (CanFly)
        {
            CanFly = false;
            transform.position = StartPos;
            transform.LookAt(EndPos);
            gameObject.SetActive(true);

        }
    }

    public void setVec(Vector3 StartPos_, Vector3 EndPos_, float TimeCunhuo_, Vector3 RotateForward_)
    {
        StartPos = StartPos_;
        EndPos = EndPos_;
        TimeCunhuo = TimeCunhuo_;
        RotateForward = RotateForward_;
    }
    public bool getBoolFly()
    {
        return CanFly;
    }

    public void setBoolFly()
    {
        GoFly();
    }
    public void InstanNewBull()
    {
        CanFly = true;
    }
}
