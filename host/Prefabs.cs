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
                Child(prefab, "Trash");
                Child(prefab, "selectedGuns");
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
            // The check-in days: one item a row of the checkin table, in the scroll's grid.
            if (name == "Checkin")
            {
                GameObject content = Scroll(prefab, "Shopmainscroll");
                content.AddComponent<GridLayoutGroup>();
                for (int i = 1; i < CSVDemo.SaveRead.ReadCSV("checkin").Count; i++)
                {
                    GameObject day = Child(content, "Day" + i);
                    day.AddComponent<CheckinItem>();
                    // A day not yet signed shows no "claimed" mark.
                    Child(day, "AlredyGet").SetActive(false);
                }
            }
            if (name == "DailyGift") WarpList(prefab, "DailyGiftWarp", typeof(DailyGifeItem));
            if (name == "TaskPanel")
            {
                WarpList(prefab, "Dailymainscroll", typeof(TaskItem));
                WarpList(prefab, "Careermainscroll", typeof(achievementItem));
            }
            if (name == "RewardTaskInterface") WarpList(prefab, "Rewardmainscroll", typeof(RewardTaskItem));
            if (name == "DiamondStorePanel") WarpList(prefab, "DiamondShopmainscroll", typeof(DiamondStoreItem));
            if (name == "ShopPanel") WarpList(prefab, "Shopmainscroll", typeof(NewShopItemScripts));
        }

        // A scroll view NAME/Viewport/Content; gives the content.
        static GameObject Scroll(GameObject parent, string name)
        {
            GameObject scroll = Child(parent, name);
            GameObject content = Child(Child(scroll, "Viewport"), "Content");
            scroll.AddComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            return content;
        }

        // A recycling list (UIWarpContent) on a scroll view, whose items are copies of a prefab
        // carrying the row script; an item finds its list three parents up.
        static void WarpList(GameObject parent, string name, Type row)
        {
            GameObject content = Scroll(parent, name);
            UIWarpContent warp = Child(parent, name).AddComponent<UIWarpContent>();
            warp.scrollRect = warp.GetComponent<ScrollRect>();
            warp.content = content.GetComponent<RectTransform>();
            warp.goItemPrefab = GameObject.Asset(row.Name);
            warp.goItemPrefab.AddComponent(row);
        }

        // A child made under a prefab.
        static GameObject Child(GameObject parent, string name)
        {
            return parent.transform.Find(name).gameObject;
        }
    }
}
