using UnityEngine;

public class Test : MonoBehaviour {
    public GameObject from;
    public GameObject to;
    public Transform target;
	// Use this for initialization
	void Awake () {
        // Starts a projectile from this object from one end point to the other and logs when it
        // finishes.
        var bullet = gameObject.AddComponent<MonsterBullet>();
        bullet.Go(from.transform.position, to.transform.position, 5, () =>
        {
            Debug.Log("Finish");
        });
	}
	
    [ContextMenu("Log")]
    void logTest()
    {
        transform.LookAt(target.position, Vector3.back);
    }

    int times = 10;
    void OnGUI()
    {
        ApplicationLog log = ApplicationLog.Instacne;
        // The field is parsed again on every GUI pass; text that is not a number reads as 0.
        int.TryParse(GUILayout.TextArea(times.ToString(), GUILayout.Width(200), GUILayout.Height(100)), out times);
        if (GUILayout.Button("Vibrate", GUILayout.Width(200), GUILayout.Height(100))) {
            SDKManager.Instance.Vibrate(times);
        }
    }

}
