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
            GameObject character = new GameObject("Character");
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
            // The guide's steps, and the first-run panel that Manger shows once, in the UI root.
            GameObject guide = new GameObject("NoviceGuideScripts", typeof(NoviceGuideScripts));
            GameObject first = new GameObject("First", typeof(First));
            first.SetActive(false);
            GameObject manger = new GameObject("Manger");
            first.transform.SetParent(manger.transform);
            manger.transform.SetParent(GameFrameWork.UIManager.GetInstance().transform);
            manger.AddComponent<Manger>();
            GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
            main.AddComponent<Camera>();
            main.AddComponent<GameScript>();
            // The player, which a round moves to the level's PlayerTransRoot, and the spawn point:
            // the scripts find both by tag. The shot starts from the scene camera.
            GameObject player = new GameObject("Player") { tag = "Player" };
            PlayerMag playerMag = player.AddComponent<PlayerMag>();
            playerMag.cameraObject = main;
            playerMag.qiangKOu = main.transform;
            player.AddComponent<FPH_Player_MouseRotator>();
            GameObject spawnPoint = new GameObject("SpawnPoint") { tag = "SpawnPoint" };
            spawnPoint.AddComponent<SpawnMag>();
            // The gun preview's camera (missing art), which the main panel finds by name.
            GameObject modelCamera = GameObject.Placeholder("ModelCmera");
            // The start scene's objects outlive the level scenes that a round loads.
            foreach (GameObject kept in new[] { uiCamera, gunCamera, character, newGun, choseGun, guide, main, player, spawnPoint, modelCamera })
                kept.AddComponent<DontDestroyOnLoadObject>();
        }
    }
}
