/*
 * Fills the on-device test suite with buttons that add tavern and party places, a hero or merges,
 * or wipe all saves.
 */
using CoreScripts.PlayerData;
using UnityEngine.SceneManagement;
using Dordevel;

namespace Tools.ForEditor
{
    public class TestOnMobileController
    {
        public void GenerateTestButton()
        {
            DordevelTestSuite.Instance.ClearButtons();

            // The \n in each label splits it onto two lines.
            DordevelTestSuite.Instance.AddButton("Add\nTavern place", () => { PlayerData.DataResources.AddNewTavernPlace(); });
            DordevelTestSuite.Instance.AddButton("Add\nParty place", () => { PlayerData.DataBattle.AddPartyPlace(); });

            DordevelTestSuite.Instance.AddButton("Add\nHero", () => { PlayerData.DataResources.AddNewHeroToTavern(PlayerData.DataProgress.CreatureCollection.GetNumberOfCreaturesInColletion - 1, -1, 1); });

            DordevelTestSuite.Instance.AddButton("Add\nMerge", () => { PlayerData.DataResources.AddMerge(1); });
            // The batch buttons call AddMerge(1) repeatedly, 10 or 100 times.
            DordevelTestSuite.Instance.AddButton("Add\n10Merge", () => { for (int i = 0; i < 10; i++) PlayerData.DataResources.AddMerge(1); });
            DordevelTestSuite.Instance.AddButton("Add\n100Merge", () => { for (int i = 0; i < 100; i++) PlayerData.DataResources.AddMerge(1); });

            // After wiping saves and tearing down player data and popups, it reloads the Init
            // scene, whose script loads and initialises the data again.
            DordevelTestSuite.Instance.AddButton("CLEAR\nSAVES", () => { PlayerData.ClearAllSaves(); PlayerData.Destroy(); UI.Popups.Core.BasePopup.Destroy(); SceneManager.LoadSceneAsync("Init"); });
        }
    }
}
