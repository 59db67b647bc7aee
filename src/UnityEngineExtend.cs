/*
 * Extension helpers for building and searching the transform hierarchy. CreateLocalChild
 * instantiates a prefab under a parent and resets its local transform. The Get helpers find a
 * descendant by name with a depth-first search and return its GameObject, Text or Image, or null
 * when nothing matches.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UnityEngineExtend
{
    public static GameObject CreateLocalChild(this GameObject o, GameObject prefab)
    {
		GameObject item = null;
        // A null prefab returns null without creating anything.
        if (prefab != null)
        {
			item = Object.Instantiate(prefab);
			// Instantiate adds a "(Clone)" suffix; restoring the prefab name lets name lookups
			// find the copy.
			item.name = prefab.name;
			SetDefaultTransform(item, o.transform);
        }
        return item;
    }

    static void SetDefaultTransform(GameObject obj, Transform parent)
    {
        // SetParent keeps the world position by default, so the local values are reset afterward.
        // This leaves the child at the parent's origin with identity rotation and unit scale.
        obj.transform.SetParent(parent);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
    }

    public static Text GetText(this GameObject o, string name)
    {
        Transform t = GetChildByName(o.transform, name);
        if (t != null)
        {
            return t.GetComponent<Text>();
        }

        return null;
    }

    public static GameObject GetGameObject(this GameObject o, string name)
    {
        Transform t = GetChildByName(o.transform, name);
        if (t != null)
        {
            return t.gameObject;
        }

        return null;
    }

    public static Image GetImage(this GameObject o, string name)
    {
        Transform t = GetChildByName(o.transform, name);
        if (t != null)
        {
            return t.GetComponent<Image>();
        }

        return null;
    }

    public static Transform GetChildByName(this Transform transform, string boneName)
    {
        // Transform.Find checks direct children first, and a name containing '/' is treated as a
        // path. Otherwise each child subtree is searched in order and the first match wins.
        var result = transform.Find(boneName);
        if (result == null)
        {
            foreach (Transform child in transform)
            {
                result = GetChildByName(child, boneName);
                if (result != null)
                {
                    return result;
                }
            }
        }
        return result;
    }
}
