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
            // The 3D gun previews of the new-gun and gun-choice panels: a camera over a turning stand.
            GameObject newGun = new GameObject("NewGunCamera", typeof(Camera));
            new GameObject("Stand", typeof(DG.Tweening.DOTweenAnimation)).transform.SetParent(newGun.transform);
            newGun.AddComponent<NewGunModel>();
            GameObject choseGun = new GameObject("ChoseGunCamera", typeof(Camera));
            new GameObject("Stand", typeof(DG.Tweening.DOTweenAnimation)).transform.SetParent(choseGun.transform);
            choseGun.AddComponent<ChoseGunModel>();
            // The guide's steps, and the first-run panel that Manger shows once.
            new GameObject("NoviceGuideScripts", typeof(NoviceGuideScripts));
            GameObject first = new GameObject("First", typeof(First));
            first.SetActive(false);
            GameObject manger = new GameObject("Manger");
            first.transform.SetParent(manger.transform);
            manger.AddComponent<Manger>();
            GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
            main.AddComponent<Camera>();
            main.AddComponent<GameScript>();
        }
    }
}
