/*
 * Exercises the UI framework in process: forms shown and closed through UIManager, Messenger
 * broadcasts, UserFileData defaults, the nested child search, tweens, sound callbacks and the
 * recycling UIWarpContent list. Every test but the messenger one starts from Engine.Fresh; the
 * sound test gets there through Engine.SignedIn. Time moves either by Engine.Frames, at 1/30 s a
 * frame, or by the host's own Run. ProbeForm logs its lifecycle calls into a static list that the
 * form test clears before use. WarpList builds the one list setup the three warp tests share, and
 * Shown reads back which data indices currently have a view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameFrameWork;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Records Awake, Display and Hiding in order, each before the base call, so the test can see
    /// which lifecycle steps UIManager runs and how often.
    /// </summary>
    public class ProbeForm : BaseUIForm
    {
        /// <summary>
        /// Static, so it outlives each instance and each test; it must be cleared before a form is
        /// shown.
        /// </summary>
        public static List<string> Calls = new List<string>();
        /// <summary>
        /// Setting PopUp here, before the manager places the instance, is what puts it under the
        /// parent named PopUp checked below.
        /// </summary>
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
            // The lookup returns the registered prefab only for Probe and null for any other name.
            Resources.Prefabs = n => n == "Probe" ? prefab : null;
            ProbeForm.Calls.Clear();

            UIManager.GetInstance().ShowUIForms("Probe");
            // Showing instantiates the prefab, so the live object has the engine's (Clone) suffix;
            // Awake runs before Display.
            GameObject form = GameObject.Find("Probe(Clone)");
            Assert.True(form.activeInHierarchy);
            Assert.NotNull(form.GetComponent<ProbeForm>());
            Assert.Equal(new[] { "Awake", "Display" }, ProbeForm.Calls);
            Assert.Equal("PopUp", form.transform.parent.name);

            // A second show of a form already open runs neither Awake nor Display again, so the
            // list stays at two calls.
            UIManager.GetInstance().ShowUIForms("Probe");
            Assert.Equal(2, ProbeForm.Calls.Count);

            // Closing deactivates the object and calls Hiding once; closing it again while hidden
            // adds no call, leaving three.
            UIManager.GetInstance().CloseUIForms("Probe");
            Assert.False(form.activeSelf);
            Assert.Equal("Hiding", ProbeForm.Calls[2]);
            UIManager.GetInstance().CloseUIForms("Probe");
            Assert.Equal(3, ProbeForm.Calls.Count);
        }

        [Fact]
        public void MessengerReachesOnlyItsListeners()
        {
            // Broadcasts to names without listeners, with and without arguments, must return
            // without throwing.
            Messenger.Broadcast("nobody listens");
            Messenger.Broadcast<int>("nobody listens either", 1);
            int got = 0;
            // Worked number: a broadcast of 2 and "abc" adds 2 × 3 = 6.
            MsgCallback<int, string> add = (n, s) => got += n * s.Length;
            Messenger.AddListener("test add", add);
            Messenger.Broadcast("test add", 2, "abc");
            Assert.Equal(6, got);
            // Once removed, the same broadcast reaches nothing and got stays 6.
            Messenger.RemoveListener("test add", add);
            Messenger.Broadcast("test add", 2, "abc");
            Assert.Equal(6, got);
        }

        [Fact]
        public void UserFileDataGivesDefaultsForMissingKeys()
        {
            Engine.Fresh();
            UserFileData data = UserFileData.GetInstance();
            // Missing keys read as 0, an empty string and false instead of failing.
            Assert.Equal(0, data.GetIntForKey("missing"));
            Assert.Equal("", data.GetStringForKey("missing"));
            Assert.False(data.GetBoolForKey("missing"));
            data.SetBoolForKey("flag", true);
            // Twenty digits exceed the range of long (about 9.2 × 10^18); stored as a string, the
            // value must come back digit for digit.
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
            // Found two levels down through mid, by the extension and by the static form; a name
            // whose object has no Text, or no match at all, gives null.
            Assert.Same(deep.GetComponent<Text>(), root.GetTheChildComponent<Text>("deep"));
            Assert.Null(root.GetTheChildComponent<Text>("mid"));
            Assert.Null(GameTool.GetTheChildComponent<Text>(root, "none"));
        }

        [Fact]
        public void TweensMoveStraightInTheirSpaceAndEndOnTheTarget()
        {
            Engine.Fresh();
            Resources.Assets = Prefabs.Asset;
            GameObject parent = new GameObject("parent");
            // The parent sits at x = 10, so the child's world x is 11 while its local x is 1; the
            // local tween must start from 1.
            parent.transform.position = new Vector3(10, 0, 0);
            GameObject child = new GameObject("child");
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = new Vector3(1, 0, 0);

            // A local move starts where the object is, in local space.
            TweenPosition.Begin(child, new Vector3(5, 0, 0), 1, null, true);
            Assert.Equal(new Vector3(1, 0, 0), child.transform.localPosition);
            // 40 frames of 1/30 s are about 1.33 s, past the 1 s duration, so the move ends
            // exactly on the target.
            Engine.Frames(40);
            Assert.Equal(new Vector3(5, 0, 0), child.transform.localPosition);
            // The overload that takes a curve name also leaves the object where it is until frames
            // run.
            TweenPosition.Begin(child, new Vector3(1, 0, 0), 1, "Line", null, true);
            Assert.Equal(new Vector3(5, 0, 0), child.transform.localPosition);

            // A move to a transform goes straight, and ends once when the target goes.
            GameObject target = new GameObject("target");
            target.transform.position = new Vector3(0, 10, 0);
            GameObject mover = new GameObject("mover");
            mover.transform.position = new Vector3(10, 0, 0);
            int finished = 0;
            TweenTransformPosition.Begin(mover, target.transform, 1, "Line", () => finished++);
            // 15 frames are half the 1 s duration; a straight path from (10, 0) to (0, 10) keeps x
            // + y at 10, and halfway x is near 5, checked as 3 to 7.
            Engine.Frames(15);
            Vector3 p = mover.transform.position;
            Assert.InRange(p.x, 3, 7);
            Assert.Equal(10, p.x + p.y, 3);
            // Destroying the target mid-move must still end the tween with exactly one callback
            // and leave the mover not playing.
            UnityEngine.Object.Destroy(target);
            Engine.Frames(30);
            Assert.Equal(1, finished);
            Assert.False(BaseTween.IsPlaying(mover));

            // A tween of no duration sets the target value.
            TweenScale.Begin(mover, Vector3.one, new Vector3(2, 2, 2), 0, "Line");
            Engine.Frames(2);
            Assert.Equal(new Vector3(2, 2, 2), mover.transform.localScale);
        }

        [Fact]
        public void SoundCallbacksRunOnceWhenTheirSoundEnds()
        {
            GameHost host = Engine.SignedIn();
            SoundManager sound = SoundManager.Instance;
            List<string> heard = new List<string>();

            // A callback may play another sound, or the same one with a callback of its own.
            sound.PlayAudioOnce(120048, () => sound.PlayAudioOnce(120049));
            // A callback that plays the same clip with a callback of its own: after 2.5 s only the
            // inner one has added to heard, and the host log holds no InvalidOperationException.
            sound.PlayAudioOnce(120056, () => sound.PlayAudioOnce(120056, () => heard.Add("again")));
            host.Run(2.5f);
            Assert.Equal(new[] { "again" }, heard);
            Assert.DoesNotContain(host.Log, l => l.Contains("InvalidOperationException"));

            // A copy that replaces a playing one calls back when it ends itself.
            sound.PlayAudioOnce(120058);
            host.Run(0.5f);
            // Replaces the copy started 0.5 s earlier: after another 0.5 s its callback has not
            // fired, and it fires once the new copy ends within the following second.
            sound.PlayAudioOnce(120058, () => heard.Add("replaced"), 1, true);
            host.Run(0.5f);
            Assert.Equal(new[] { "again" }, heard);
            host.Run(1);
            Assert.Equal(new[] { "again", "replaced" }, heard);
        }

        // A recycling list as a form holds one: item views three parents below it, with spacing
        // between cells, five lines alive at once.
        static UIWarpContent WarpList(UIWarpContent.Arrangement arrangement, int perLine)
        {
            Engine.Fresh();
            GameObject list = GameObject.Placeholder("List");
            // The placeholder already holds the Viewport/Content children that the ScrollRect's
            // content is taken from.
            list.transform.SetParent(new GameObject("Panel").transform);
            ScrollRect scroll = list.AddComponent<ScrollRect>();
            scroll.content = list.transform.Find("Viewport").Find("Content").GetComponent<RectTransform>();
            UIWarpContent warp = list.AddComponent<UIWarpContent>();
            warp.arrangement = arrangement;
            warp.maxPerLine = perLine;
            // Cells of 200 × 100 with 20 and 10 between them give a pitch of 220 across and 110
            // down, the numbers behind every position below.
            warp.cellWidth = 200;
            warp.cellHeight = 100;
            warp.cellWidthSpace = 20;
            warp.cellHeightSpace = 10;
            warp.Huado = true;
            warp.scrollRect = scroll;
            warp.content = scroll.content;
            warp.goItemPrefab = GameObject.Asset("Row");
            return warp;
        }

        static int[] Shown(UIWarpContent warp)
        {
            // Views whose Index is negative are left out, so only views bound to data are listed.
            return warp.content.GetComponentsInChildren<UIWarpContentItem>().Select(i => i.Index).Where(i => i >= 0).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void WarpListLaysOutItsLinesAndScrollsToOne()
        {
            UIWarpContent warp = WarpList(UIWarpContent.Arrangement.Vertical, 2);
            // Ten items two to a line make five lines: item 1 sits in the second column at 220 +
            // 100 = 320, and the content is 5 × 110 = 550 tall.
            warp.Init(10);
            Assert.Equal(320, warp.content.Find("1").localPosition.x);
            Assert.Equal(100, warp.content.sizeDelta.x);
            Assert.Equal(550, warp.content.sizeDelta.y);


            // Line 6 at the top of the view.
            warp.Init(40, 6);
            // Six lines of 110 put the content at 660.
            Assert.Equal(660, warp.content.anchoredPosition.y);

            // A sideways list of two rows puts the second row under the first.
            warp = WarpList(UIWarpContent.Arrangement.Horizontal, 2);
            warp.Init(10);
            // Item 1 goes to the second row, 110 + 50 = 160 below.
            Assert.Equal(-160, warp.content.Find("1").localPosition.y);
        }

        [Fact]
        public void WarpListDeletedItemIsPooledAndTheWindowRefilled()
        {
            UIWarpContent warp = WarpList(UIWarpContent.Arrangement.Vertical, 1);
            warp.Init(20);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Shown(warp));
            // After item 1 is deleted the views still hold 0 to 4, now out of 19 items.
            warp.DelItem(1);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Shown(warp));
            Assert.Equal(19, warp.dataCount);

            // At the end of the list no item takes the freed view.
            warp.setUpdateRectItem(14);
            warp.DelItem(16);
            Assert.Equal(new[] { 14, 15, 16, 17 }, Shown(warp));
        }

        [Fact]
        public void WarpListSnapsAndPagesOnTheLinePitch()
        {
            // A drag up by 150 snaps to line 2.
            UIWarpContent warp = WarpList(UIWarpContent.Arrangement.Vertical, 1);
            warp.Init(20);
            warp.OnBeginDrag(null);
            warp.content.anchoredPosition = new Vector2(0, 150);
            // Dragged to 150, the content settles within 20 frames at 220, two pitches of 110.
            warp.OnEndDrag(null);
            Engine.Frames(20);
            Assert.Equal(220, warp.content.anchoredPosition.y);

            // Paging stops at either end of the list; an animated move reaches its page.
            warp = WarpList(UIWarpContent.Arrangement.Horizontal, 1);
            warp.Init(10);
            // Horizontal, one per line, ten items at a pitch of 220; from page 1, paging back by 2
            // stops at page 0.
            warp.SetScrollActionTo(1, false);
            warp.SetScrollActionTo(false, 2);
            Engine.Frames(20);
            Assert.Equal(0, warp.content.anchoredPosition.x);
            // From page 8, forward by 3 would pass the last page, 9, so it stops at −9 × 220 =
            // −1980.
            warp.SetScrollActionTo(8, false);
            warp.SetScrollActionTo(true, 3);
            Engine.Frames(20);
            Assert.Equal(-1980, warp.content.anchoredPosition.x);
            // The animated jump to page 3 reaches −3 × 220 = −660 within 20 frames.
            warp.SetScrollActionTo(3, true);
            Engine.Frames(20);
            Assert.Equal(-660, warp.content.anchoredPosition.x);
        }
    }
}
