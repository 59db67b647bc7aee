/*
 * Sets every material on this object's renderer to the RenderQueue value when it starts, and does
 * nothing when there is no Renderer.
 */
using UnityEngine;

public class RendererQueueEdit : MonoBehaviour
{
    public int RenderQueue = 2200;

    // Use this for initialization
    void Start()
    {
        SetRenderer();
    }

    public void SetRenderer()
    {

        var renderer = GetComponent<Renderer>();
        if (null != renderer)
        {
            // Renderer.materials returns per-renderer copies, so other objects that share these
            // materials keep their own queue.
            foreach (var m in renderer.materials)
                m.renderQueue = RenderQueue;
        }
    }
}
