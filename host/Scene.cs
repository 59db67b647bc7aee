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
            foreach (GameObject kept in new[] { uiCamera, gunCamera, character, main, player, spawnPoint, modelCamera })
                kept.AddComponent<DontDestroyOnLoadObject>();
        }
    }
}
