using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The prefab table: each UI form name maps to the script its prefab carries. Art is missing, so
    // a prefab is a blank placeholder that makes the children its scripts look up; only the list
    // layouts that a script counts instead of building are laid out here. A round's bundle prefabs
    // (levels, monsters) and the tweens' curves are here too.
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
            { "Prefabs/DontDes/BloodSlider", typeof(SliderItem) },
        };

        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static GameObject Load(string name)
        {
            if (loaded.TryGetValue(name, out GameObject prefab)) return prefab;
            if (!forms.TryGetValue(name, out Type script)) return Bundled(name);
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
            if (name == "GamePanel")
            {
                // PlayerMag finds the panel by tag. The fire button sits beside the sight it shrinks,
                // and the health bars hang under EnemyIcon, which the panel clears after a round.
                prefab.tag = "PlayGameUI";
                Child(prefab, "Shoot").AddComponent<ShootEvent>();
                Child(prefab, "EnemyIcon").AddComponent<MonsterSlider>();
                // The level numbers' group, which endless mode hides through a number's grandparent.
                foreach (string n in new[] { "Last", "Now", "Next" }) Child(Child(Child(prefab, "Levels"), n), "Text").AddComponent<Text>();
                // A health star: its first child is the fill.
                GameObject star = GameObject.Asset("BloodStar");
                Child(star, "Fill");
                prefab.GetComponent<GamePanelMaag>().BloodStar = star;
            }
            if (name == "GameOver")
            {
                // The headshot bonus's title is found beside its number; the no-hit bonus's number
                // is in its group, which endless mode hides.
                GameObject won = Child(prefab, "Successful");
                Child(Child(won, "BlowUp"), "BlowUpNum");
                Child(Child(won, "BeWithoutAffect"), "BeWithoutAffectNum");
            }
            if (name == "Prefabs/DontDes/BloodSlider") Child(Child(prefab, "Slider"), "SliderValue");
            if (name == "ChoseOtherGuns")
            {
                // The gun list scrolls sideways.
                WarpList(prefab, "mainscroll", typeof(ChoseOtherItem));
                Child(prefab, "mainscroll").GetComponent<UIWarpContent>().arrangement = UIWarpContent.Arrangement.Horizontal;
            }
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

        // The tweens' curve assets (TweenAnimationData/TweenAnimationData_<kind>), data that is
        // missing: each is the stand-in's blank curve, a straight line.
        public static UnityEngine.Object Asset(string path)
        {
            if (!path.StartsWith("TweenAnimationData/")) return null;
            TweenAnimationCuveData curve = ScriptableObject.CreateInstance<TweenAnimationCuveData>();
            curve.name = path.Substring(path.IndexOf('/') + 1);
            curve.mAnimationCurve = new AnimationCurve();
            return curve;
        }

        // The level scenes' prefabs (bundles "scence", "scence_2"), which ScenesLoad puts in each level.
        static readonly string[] levels = { "ceshi", "shatan", "ruins", "xuedi", "xiudi_yejin" };

        // A bundle's prefab that a round relies on, laid out; null for the others (blank placeholders).
        static GameObject Bundled(string name)
        {
            bool monster = name.StartsWith("monster_");
            if (!monster && Array.IndexOf(levels, name) < 0) return null;
            GameObject prefab = GameObject.Asset(name);
            if (monster)
            {
                // The hit boxes that a shot's ray meets (tagged Enemy): the body from half a unit
                // below the ground the monster walks on, at the camera's height, and the head on it;
                // the health bar's anchor on top.
                Box(prefab, "Body", new Vector3(0, 0.5f, 0), new Vector3(1, 2, 1));
                Box(prefab, "Head", new Vector3(0, 2, 0), new Vector3(1, 1, 1));
                Child(prefab, "E_top").transform.localPosition = new Vector3(0, 2.5f, 0);
            }
            else
            {
                // The spawn areas ahead of the player's spot at the origin, each a half-unit plane
                // whose corners are the spawn points: walkers far, shooters nearer, fliers high.
                GameObject areas = Child(prefab, "MonsterSpawnArea");
                areas.AddComponent<MonsterSpawnAreaManager>();
                Area(areas, "Move", new Vector3(0, 0, 20));
                Area(areas, "Stand", new Vector3(0, 0, 12));
                Area(areas, "Fly", new Vector3(0, 2, 25));
            }
            loaded[name] = prefab;
            return prefab;
        }

        static void Area(GameObject parent, string name, Vector3 position)
        {
            Transform area = Child(parent, name).transform;
            area.localPosition = position;
            area.localScale = Vector3.one / 2;
        }

        static void Box(GameObject parent, string name, Vector3 position, Vector3 size)
        {
            GameObject box = Child(parent, name);
            box.tag = "Enemy";
            box.transform.localPosition = position;
            box.AddComponent<BoxCollider>().size = size;
        }

        // A child made under a prefab.
        static GameObject Child(GameObject parent, string name)
        {
            return parent.transform.Find(name).gameObject;
        }
    }
}
