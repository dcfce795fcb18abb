using System;
using System.IO;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using UnityEngine;
using Xunit;

// The player data is static, so tests must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests.Data
{
    /// <summary>
    /// Starts each test from a fresh save in its own data folder, as the Init scene does.
    /// </summary>
    public abstract class DataTest : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "data-test-" + Guid.NewGuid().ToString("N"));

        protected DataTest()
        {
            Application.persistentDataPath = folder;
            Restart();
        }

        /// <summary>
        /// Loads the data from the save again, as a new start of the game does.
        /// </summary>
        protected static void Restart()
        {
            PlayerData.Destroy();
            PlayerData.LoadSaves();
            PlayerData.Init();
        }

        protected static HeroGameUnitData HeroAt(int place) => (HeroGameUnitData) PlayerData.DataResources.GetTavernPlaceData(place).UnitData;

        public void Dispose()
        {
            PlayerData.Destroy();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
