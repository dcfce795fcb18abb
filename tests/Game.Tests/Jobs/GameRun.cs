using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Plays the game as a player would: the example (Unity's part) runs in its own process on a data
    /// folder, takes the commands on its standard input, and what it printed comes back.
    /// </summary>
    internal static class GameRun
    {
        /// <summary>
        /// A new player's way through every tutorial step, in the scene's order (the random numbers are
        /// seeded): it ends at location 3 with the tutorial passed and saved.
        /// </summary>
        public static readonly string[] Tutorial =
        {
            "tap Enemy(Clone)", "tap Cell0", "wait 9", "tap QuickBuyButton", "wait 4", "tap LootChest", "wait 14",
            "tap QuickBuyButton", "wait 12", "tap LootChest", "wait 8", "tap QuickBuyButton", "wait 2", "drag Cell2 Cell1",
            "wait 2", "back", "wait 1", "tap Cell0", "wait 1", "drag Cell0 Cell3", "wait 1", "tap Cell1", "wait 12",
            "tap LootChest", "wait 5", "tap InventoryButton", "wait 1", "tap InventoryItem(Clone)/Equip#2", "wait 1",
            "tap InventoryPopup(Clone)/Window/Close", "wait 1", "tap HeroStoreButton", "wait 1", "tap StoreItem(Clone)/Buy",
            "wait 1", "tap StorePopup(Clone)/Window/Close", "wait 1"
        };

        private static readonly Lazy<string> veteran = new Lazy<string>(() =>
        {
            var folder = NewDataFolder();
            Play(folder, Tutorial.Append("quit").ToArray());
            return folder;
        });

        public static string NewDataFolder() => Directory.CreateTempSubdirectory("game-test-").FullName;

        /// <summary>
        /// A new data folder holding the save of a player who passed the tutorial (played once, then copied).
        /// </summary>
        public static string VeteranDataFolder()
        {
            var folder = NewDataFolder();
            foreach (var file in Directory.GetFiles(veteran.Value)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            return folder;
        }

        public static string Play(string dataFolder, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            start.Environment["GAME_DATA_DIR"] = dataFolder;
            start.Environment["GAME_SEED"] = "7";
            using var process = Process.Start(start);
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            Assert.True(process.WaitForExit(300000), "the game did not end");
            Assert.Equal("", errors.Result);
            return output.Result;
        }

        /// <summary>
        /// The lines of the screen that a "show" printed, from the command's echo to the next one.
        /// </summary>
        public static string[] Screen(string output, int show = 1)
        {
            var parts = output.Split("\n> ");
            var block = parts.Where(p => p.StartsWith("show")).ElementAt(show - 1);
            return block.Split('\n').Skip(1).Where(l => l.Length > 0).ToArray();
        }

        /// <summary>
        /// The lines that the n-th use of a command (e.g. "notifications", "buttons") printed.
        /// </summary>
        public static string[] Printed(string output, string command, int n = 1)
        {
            var block = output.Split("\n> ").Where(p => p.StartsWith(command + "\n")).ElementAt(n - 1);
            return block.Split('\n').Skip(1).Where(l => l.Length > 0).ToArray();
        }

        /// <summary>
        /// The save that the game wrote in the data folder (the JSON kept under the key "Data").
        /// </summary>
        public static JsonElement Save(string dataFolder)
        {
            var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(dataFolder, "prefs.json")));
            return JsonDocument.Parse(prefs.RootElement.GetProperty("Data").GetString()).RootElement;
        }

        /// <summary>
        /// The texts of the screen lines whose path ends with the part, e.g. Texts(screen, "Coins/Value") gives { "17" }.
        /// </summary>
        public static string[] Texts(string[] screen, string part) =>
            screen.Where(l => l.Contains(part + ": \"")).Select(l => l.Substring(l.IndexOf(": \"") + 3).Split('"')[0]).ToArray();
    }
}
