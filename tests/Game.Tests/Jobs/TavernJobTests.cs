using CoreScripts.PlayerData;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The veteran's tavern: cell 0 a level-0 hero, cell 1 a level-1 hero in the one party place, cell 2 empty,
    /// cell 3 a level-1 hero; the four opened cells are 0 to 3. A shield shows the level + 1.
    /// </summary>
    public class TavernJobTests
    {
        private const string Cells = "World/Tavern/Cells/";

        [Fact]
        public void QuickBuyPutsTheHeroOnSaleInTheFirstFreeCellOnlyWithTheCoinsAndAFreeCell()
        {
            // A new player, with no coins yet when the BuyHero tutorial step points at the button.
            var output = Play(NewDataFolder(), "tap Enemy(Clone)", "tap Cell0", "show QuickBuy", "tap QuickBuyButton", "show Cell1/Place",
                "wait 9", "tap QuickBuyButton", "show QuickBuy", "show Cell1/Place");
            Assert.Equal(new[] { "Canvas/Buttons/QuickBuyButton: [button, not pressable]", "Canvas/Buttons/QuickBuyButton/Eyes: image eyes-open",
                "Canvas/Buttons/QuickBuyButton/Face: image hero-face-0", "Canvas/Buttons/QuickBuyButton/Price: \"8\"" }, Screen(output, 1));
            Assert.Empty(Screen(output, 2));
            Assert.Equal(new[] { "9" }, Texts(Screen(output, 3), "QuickBuyButton/Price"));
            Assert.Equal(new[] { "1" }, Texts(Screen(output, 4), "Shield/ShieldLevel"));

            // The veteran (17 coins) buys into cell 2, the last free one; then the coins come but no cell.
            output = Play(VeteranDataFolder(), "wait 0.1", "tap QuickBuyButton", "show", "wait 8", "show Coins/Value", "tap QuickBuyButton", "show");
            var bought = Screen(output, 1);
            Assert.Equal(new[] { "1" }, Texts(bought, "Cell2/Place/Hero(Clone)/Shield/ShieldLevel"));
            Assert.Equal(new[] { "16" }, Texts(bought, "QuickBuyButton/Price"));
            Assert.True(int.Parse(Texts(Screen(output, 2), "Coins/Value")[0]) >= 16);
            Assert.Contains("Canvas/Buttons/QuickBuyButton: [button, not pressable]", Screen(output, 3));
            Assert.True(int.Parse(Texts(Screen(output, 3), "Coins/Value")[0]) >= 16);
        }

        [Fact]
        public void TavernHeroesGoToThePartyAndBackMoveAndMergeByLevel()
        {
            var output = Play(VeteranDataFolder(), "wait 0.1", "tap Cell0", "drag Cell0 Cell3", "show",
                "tap Cell1", "tap Cell0", "wait 0.5", "show", "drag Cell3 Cell2", "drag Cell2 Cell1", "wait 0.5", "show");

            // The party is full, and heroes of two levels do not merge.
            var refused = Screen(output, 1);
            Assert.DoesNotContain(Cells + "Cell0/Reserved: sprite reserved-marker", refused);
            Assert.Contains(Cells + "Cell1/Reserved: sprite reserved-marker", refused);
            Assert.Equal(new[] { "1", "2", "2" }, Texts(refused, "Place/Hero(Clone)/Shield/ShieldLevel"));

            // Cell 1's hero back from the party, cell 0's hero sent into it.
            var swapped = Screen(output, 2);
            Assert.Contains(Cells + "Cell0/Reserved: sprite reserved-marker", swapped);
            Assert.DoesNotContain(Cells + "Cell1/Reserved: sprite reserved-marker", swapped);
            Assert.Equal(new[] { "1" }, Texts(swapped, "Battle/Party/Slot0/Hero(Clone)/Shield/ShieldLevel"));
            Assert.Equal(new[] { "1/1" }, Texts(swapped, "Party/Value"));

            // Cell 3's hero moved to cell 2, then merged with cell 1's into a new level, which the popup shows.
            var merged = Screen(output, 3);
            Assert.Equal(new[] { "1", "1", "3" }, Texts(merged, "Hero(Clone)/Shield/ShieldLevel"));
            Assert.Equal(new[] { "3" }, Texts(merged, "Cell1/Place/Hero(Clone)/Shield/ShieldLevel"));
            Assert.Contains("Canvas/PopupLayer/NewHeroPopup(Clone)/Window/Face: image hero-face-2", merged);
            Assert.Equal(new[] { "3" }, Texts(merged, "NewHeroPopup(Clone)/Window/Level"));

            // Two merges one frame apart: each stops its own particles, and the save counts both.
            var folder = VeteranDataFolder();
            int merges = Save(folder).GetProperty("Resources").GetProperty("NumberOfMerges").GetInt32();
            output = Play(folder, "wait 1", "back", "test Add Hero", "test Add Tavern place", "test Add Hero", "wait 0.5",
                "drag Cell3 Cell2", "drag Cell4 Cell1", "show particles", "wait 1", "show particles", "quit");
            Assert.Equal(2, Screen(output, 1).Length);
            Assert.Empty(Screen(output, 2));
            Assert.Equal(merges + 2, Save(folder).GetProperty("Resources").GetProperty("NumberOfMerges").GetInt32());
        }

        [Fact]
        public void ACrateOpensIntoAHeroOfItsLevelOnATap()
        {
            // Nothing in the game makes a crate: the test makes one through the one public call that does, in the
            // veteran's save (cell 2), and the game's own saving keeps it.
            var folder = VeteranDataFolder();
            Application.persistentDataPath = folder;
            PlayerData.Destroy();
            PlayerData.LoadSaves();
            PlayerData.Init();
            PlayerData.DataResources.AddNewCrateToTavern(1, 2);
            PlayerData.Destroy();

            var output = Play(folder, "wait 0.1", "show Cell2/Place", "tap Cell2", "show Cell2/Place/Hero(Clone)/Shield/");
            Assert.Equal(new[] { Cells + "Cell2/Place/Crate(Clone)/Box: sprite crate" }, Screen(output, 1));
            Assert.Equal(new[] { "2" }, Texts(Screen(output, 2), "ShieldLevel"));
        }
    }
}
