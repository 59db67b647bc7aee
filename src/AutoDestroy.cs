/*
 * Destroys its own GameObject m_timer seconds after Start, one second by default.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	public float m_timer = 1.0f;
	
    void Start()
    {
		GameObject.Destroy(this.gameObject, m_timer);
	}
}
