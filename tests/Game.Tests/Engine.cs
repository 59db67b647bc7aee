using System;
using System.IO;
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
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Step(1f / 30);
        }
    }
}
