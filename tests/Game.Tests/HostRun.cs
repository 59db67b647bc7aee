using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
    // Starts the game as `dotnet run --project host` does, in its own process with a fresh save
    // (or the given one), types the commands and gives what it printed.
    public static class HostRun
    {
        public static string NewSave() { return Directory.CreateTempSubdirectory("save").FullName; }

        // A save past the first level (on a fresh save the first start goes straight into level 1):
        // what the first start seeds, with RecordOfGeneralModel 2, and the given keys and values over it.
        public static string Returning(params string[] keysAndValues)
        {
            string save = Edit(NewSave(), "FirstGame", "1", "RecordOfGeneralModel", "2", "AlredyBuy", "1_0_0_0_0_0_0_0_0_0_0_0",
                "CoinNumNow", "500", "DiamondsNumNow", "0", "ReturnPerSecond", "0", "useingGun", "1",
                "MaxGunNow", "1", "PhysicalStrength", "30", "AlredyLockMap", "2");
            return Edit(save, keysAndValues);
        }

        // Sets keys of a save (key, value, ...), new or between two runs.
        public static string Edit(string save, params string[] keysAndValues)
        {
            Dictionary<string, string> prefs = Saved(save);
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2) prefs[keysAndValues[i]] = keysAndValues[i + 1];
            File.WriteAllLines(Path.Combine(save, "playerprefs.txt"), prefs.Select(p => p.Key + "\t" + p.Value));
            return save;
        }

        // The keys and values in a save folder's playerprefs.txt.
        public static Dictionary<string, string> Saved(string save)
        {
            string file = Path.Combine(save, "playerprefs.txt");
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);
        }

        // A value in a save ("" when missing).
        public static string Saved(string save, string key)
        {
            return Saved(save).TryGetValue(key, out string value) ? value : "";
        }

        public static string Run(string commands, string save = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.Environment["GAME_DATA_DIR"] = save ?? NewSave();
            // Its own time server, not the one an in-process game of this test run started.
            info.Environment.Remove("GAME_HOSTS");
            using (Process p = Process.Start(info))
            {
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
