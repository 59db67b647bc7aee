using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The prefab table: each UI form name maps to the script its prefab carries. Art is missing, so
    // a prefab is a blank placeholder that makes the children its scripts look up; only the list
    // layouts that a script counts instead of building are laid out here.
    public static class Prefabs
    {
        static readonly Dictionary<string, Type> forms = new Dictionary<string, Type>
        {
            { "LoadIngPanel", typeof(LoadPanelMag) },
            { "MainSynthesis", typeof(MainScenceMainPanel) },
            { "TipsPanel", typeof(TipMag) },
            { "Checkin", typeof(CheckInMag) },
            { "CheckInVideoPanel", typeof(CheckInVideoPanel) },
            { "DailyGift", typeof(DailyGiftMag) },
            { "DailyTurntablePanel", typeof(DailyTurntablePanelag) },
            { "DiamondStorePanel", typeof(DiamondStoreMag) },
            { "ShopPanel", typeof(ShopMag) },
            { "SettingPanel", typeof(SettingPanelMag) },
            { "TaskPanel", typeof(TaskPanel) },
            { "RewardTaskInterface", typeof(RewardTaskInterface) },
            { "ReceivingPanel", typeof(ReceivingPanel) },
            { "MaterialBox", typeof(MaterialBoxMag) },
            { "ChoseOtherGuns", typeof(ChoseOtherGunsMag) },
            { "NewGun", typeof(NewGunMag) },
            { "RandomUpgrade", typeof(RandomUpgradePanelGam) },
            { "OfflineRetwardPanel", typeof(OfflineMag) },
            { "PhysicalInterface", typeof(PhysicalMag) },
            { "VideoGetCoinRetward", typeof(VideoGetCoinReward) },
            { "NoviceGuide", typeof(NoviceGuidePanel) },
            { "GamePanel", typeof(GamePanelMaag) },
            { "GameOver", typeof(GameOverPanelMag) },
            { "TurntablePanel", typeof(TurntablePanelMag) },
            { "suspendPanel", typeof(SuspendMag) },
            { "ByAttack", typeof(ByAttackTexiao) },
            { "SynthesisPanel", typeof(SynthesisPanel) },
            { "Ranking", typeof(RankingPanel) },
        };

        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static GameObject Load(string name)
        {
            if (loaded.TryGetValue(name, out GameObject prefab)) return prefab;
            if (!forms.TryGetValue(name, out Type script)) return null;
            prefab = GameObject.Asset(name);
            prefab.AddComponent(script);
            Layout(name, prefab);
            loaded[name] = prefab;
            return prefab;
        }

        static void Layout(string name, GameObject prefab)
        {
            // The sign-in answer is sent to "LoadIngPanel(Clone)", whose prefab carries the handler.
            if (name == "LoadIngPanel") prefab.AddComponent<LoginController>();
            if (name == "MainSynthesis")
            {
                Child(prefab, "Top").AddComponent<TopDateSet>();
                // Drop targets stay plain objects: a placeholder would take on the EachSynthesis a drop asks it for.
                new GameObject("Trash").transform.SetParent(prefab.transform);
                new GameObject("selectedGuns").transform.SetParent(prefab.transform);
                Child(Child(prefab, "ModelNameBG"), "ModelName");
                // The merge grid: one slot a saved gun ("AlredyBuy" holds twelve), each holding a cell.
                GameObject grid = Child(prefab, "Synthesis");
                for (int i = 1; i <= 12; i++)
                {
                    GameObject cell = Child(Child(grid, "" + i), "Gun");
                    cell.AddComponent<EachSynthesis>();
                    Child(Child(Child(cell, "GameObject"), "LevelBg"), "LevelTxt");
                    Child(Child(cell, "GameObject"), "CanDragToBeSynthesized");
                    Child(Child(cell, "GameObject"), "NoDrag");
                }
            }
            if (name == "ChoseOtherGuns")
            {
                // The gun list: a horizontal scroll whose item views sit three levels below it.
                GameObject scroll = Child(prefab, "mainscroll");
                RectTransform content = (RectTransform)Child(Child(scroll, "Viewport"), "Content").transform;
                ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
                scrollRect.content = content;
                UIWarpContent warp = scroll.AddComponent<UIWarpContent>();
                warp.arrangement = UIWarpContent.Arrangement.Horizontal;
                warp.scrollRect = scrollRect;
                warp.content = content;
                warp.goItemPrefab = GameObject.Asset("ChoseOtherItem");
                warp.goItemPrefab.AddComponent<ChoseOtherItem>();
            }
        }

        // A child made under a prefab.
        static GameObject Child(GameObject parent, string name)
        {
            return parent.transform.Find(name).gameObject;
        }
    }
}
