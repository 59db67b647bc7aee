using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // A fresh player in this process: no objects, an empty save folder.
    public static class Engine
    {
        public static void Fresh()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
            // The last game's message listeners and loaded bundles go with its objects.
            ((System.Collections.IDictionary)typeof(GameFrameWork.Messenger).GetField("_DicEvents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            typeof(AssetBundleManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // A game started as the host starts it and signed in, on a returning save with the given keys.
        public static GameHost SignedIn(params string[] keysAndValues)
        {
            Fresh();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", HostRun.Returning(keysAndValues));
            GameHost host = new GameHost(TextWriter.Null);
            host.Start();
            host.Command("tap WxLogin");
            return host;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Step(1f / 30);
        }
    }
}
