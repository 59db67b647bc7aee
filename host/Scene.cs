using UnityEngine;

namespace Host
{
    // The start scene: the objects the scripts look up and that nothing in src creates.
    public static class Scene
    {
        public static void Build()
        {
            GameObject uiCamera = new GameObject("UICamera", typeof(Camera)) { tag = "_TagUICamera" };
            GameObject gunCamera = new GameObject("GunCamera", typeof(Camera)) { tag = "GunCamera" };
            for (int i = 0; i < 3; i++) new GameObject("Gun" + i).transform.SetParent(gunCamera.transform);
            new GameObject("Character");
            GameObject manager = new GameObject("GameManager");
            manager.AddComponent<DateManager>();
            manager.AddComponent<TimeMag>();
            GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
            main.AddComponent<Camera>();
            main.AddComponent<GameScript>();
        }
    }
}
