using UnityEngine;

/// <summary>
/// Finds a component on a named child anywhere below a GameObject.
/// </summary>
public static class GameTool
{
    /// <summary>
    /// The T on the first child named childName, searching depth first (a child, then its own
    /// children, then its next sibling); null when there is no such child or it has no T.
    /// </summary>
    /// <param name="goParent">父物体</param>
    /// <param name="childName">子物体名称</param>
    public static T GetTheChildComponent<T>(this GameObject goParent, string childName) where T : Component
    {
        Transform searchTrans = FindTheChildNode(goParent.transform, childName);
        if (searchTrans == null)
        {
            // Finds nothing more on a real object; on a placeholder (an object made from a missing
            // prefab) it makes the missing child.
            searchTrans = goParent.transform.Find(childName);
        }
        if (searchTrans == null)
        {
            return null;
        }
        return searchTrans.GetComponent<T>();
    }

    private static Transform FindTheChildNode(Transform parent, string childName)
    {
        foreach (Transform child in parent)
        {
            if (child.name == childName)
            {
                return child;
            }
            Transform found = FindTheChildNode(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
