using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    // Starts the game as `dotnet run --project host` does, in its own process with a fresh save
    // (or the given one), types the commands and gives what it printed.
    public static class HostRun
    {
        public static string NewSave() { return Directory.CreateTempSubdirectory("save").FullName; }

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
