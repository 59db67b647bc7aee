/*
 * An invisible UI Graphic: it builds no vertices and ignores dirty marks, yet can still catch UI
 * raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NoDrawingRayCast : Graphic
{
    public override void SetMaterialDirty()
    {
    }

    public override void SetVerticesDirty()
    {
    }

    protected override void OnFillVBO(List<UIVertex> vbo)
    {
        vbo.Clear();
    }
}
