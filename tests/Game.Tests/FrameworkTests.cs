using System.Collections.Generic;
using GameFrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ProbeForm : BaseUIForm
    {
        public static List<string> Calls = new List<string>();
        void Awake() { Calls.Add("Awake"); CurrentUIType.UIForms_Type = UIFormType.PopUp; }
        public override void Display() { Calls.Add("Display"); base.Display(); }
        public override void Hiding() { Calls.Add("Hiding"); base.Hiding(); }
    }

    public class FrameworkTests
    {
        [Fact]
        public void FormIsShownAndClosedThroughUIManager()
        {
            Engine.Fresh();
            GameObject prefab = GameObject.Asset("Probe");
            prefab.AddComponent<ProbeForm>();
            Resources.Prefabs = n => n == "Probe" ? prefab : null;
            ProbeForm.Calls.Clear();

            UIManager.GetInstance().ShowUIForms("Probe");
            GameObject form = GameObject.Find("Probe(Clone)");
            Assert.True(form.activeInHierarchy);
            Assert.NotNull(form.GetComponent<ProbeForm>());
            Assert.Equal(new[] { "Awake", "Display" }, ProbeForm.Calls);
            Assert.Equal("PopUp", form.transform.parent.name);

            UIManager.GetInstance().ShowUIForms("Probe");
            Assert.Equal(2, ProbeForm.Calls.Count);

            UIManager.GetInstance().CloseUIForms("Probe");
            Assert.False(form.activeSelf);
            Assert.Equal("Hiding", ProbeForm.Calls[2]);
            UIManager.GetInstance().CloseUIForms("Probe");
            Assert.Equal(3, ProbeForm.Calls.Count);
        }

        [Fact]
        public void MessengerReachesOnlyItsListeners()
        {
            Messenger.Broadcast("nobody listens");
            Messenger.Broadcast<int>("nobody listens either", 1);
            int got = 0;
            MsgCallback<int, string> add = (n, s) => got += n * s.Length;
            Messenger.AddListener("test add", add);
            Messenger.Broadcast("test add", 2, "abc");
            Assert.Equal(6, got);
            Messenger.RemoveListener("test add", add);
            Messenger.Broadcast("test add", 2, "abc");
            Assert.Equal(6, got);
        }

        [Fact]
        public void UserFileDataGivesDefaultsForMissingKeys()
        {
            Engine.Fresh();
            UserFileData data = UserFileData.GetInstance();
            Assert.Equal(0, data.GetIntForKey("missing"));
            Assert.Equal("", data.GetStringForKey("missing"));
            Assert.False(data.GetBoolForKey("missing"));
            data.SetBoolForKey("flag", true);
            data.SetStringForKey("coins", "12345678901234567890");
            Assert.True(data.GetBoolForKey("flag"));
            Assert.Equal("12345678901234567890", data.GetStringForKey("coins"));
        }

        [Fact]
        public void GetTheChildComponentSearchesNestedChildren()
        {
            Engine.Fresh();
            GameObject root = new GameObject("root");
            GameObject mid = new GameObject("mid");
            mid.transform.SetParent(root.transform);
            GameObject deep = new GameObject("deep", typeof(Text));
            deep.transform.SetParent(mid.transform);
            Assert.Same(deep.GetComponent<Text>(), root.GetTheChildComponent<Text>("deep"));
            Assert.Null(root.GetTheChildComponent<Text>("mid"));
            Assert.Null(GameTool.GetTheChildComponent<Text>(root, "none"));
        }
    }
}
