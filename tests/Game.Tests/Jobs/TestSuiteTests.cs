/*
 * Uses the debug test buttons on the veteran's save. It checks the button list, what the place and
 * hero buttons add, and that CLEAR SAVES brings back a new player's state. It also checks that
 * clearing with a popup open does not stop the new tutorial.
 */
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class TestSuiteTests
    {
        [Fact]
        public void TestButtonsAddPlacesAndAHeroAndClearSavesStartsAFreshGame()
        {
            var folder = VeteranDataFolder();
            var output = Play(folder, "wait 1", "back", "buttons", "test Add Tavern place", "test Add Party place", "test Add Hero", "wait 0.1",
                "show Cell4/Table", "show Party/Value", "show Cell2/Place/Hero(Clone)/Shield/", "test Add Merge", "test Add 10Merge",
                "test Add 100Merge", "test CLEAR SAVES", "wait 1", "show", "quit");

            Assert.Equal(new[] { "Add Tavern place", "Add Party place", "Add Hero", "Add Merge", "Add 10Merge", "Add 100Merge", "CLEAR SAVES" },
                Printed(output, "buttons"));
            // Add Tavern place opens cell 4, whose table shows once.
            Assert.Single(Screen(output, 1));
            // Add Party place raises the party places from 1 to 2.
            Assert.Equal(new[] { "Canvas/BattleBar/Party/Value: \"1/2\"" }, Screen(output, 2));
            // Add Hero puts a level-1 hero, with a shield reading "2", into cell 2, the free cell.
            Assert.Equal(new[] { "World/Tavern/Cells/Cell2/Place/Hero(Clone)/Shield/ShieldLevel: \"2\"" }, Screen(output, 3));
            // The screen after CLEAR SAVES matches a new player's start: one hero in cell 0, no
            // fifth cell, no coins and the tutorial hand.
            var fresh = Screen(output, 4);
            Assert.Contains("World/Tavern/Cells/Cell0/Place/Hero(Clone)/Shield/ShieldLevel: \"1\"", fresh);
            Assert.DoesNotContain(fresh, l => l.Contains("Cell1/Place/Hero") || l.Contains("Cell4"));
            Assert.Contains("Canvas/BattleBar/Party/Value: \"0/1\"", fresh);
            Assert.Contains("Canvas/PlayerBar/Coins/Value: \"0\"", fresh);
            Assert.Contains("Canvas/TutorialHand/Hand: image hand", fresh);
            Assert.Equal(0UL, Save(folder).GetProperty("Battle").GetProperty("IdActualLocation").GetUInt64());
            Assert.DoesNotContain("ERROR", output);
        }

        /// <summary>
        /// A popup open when the saves are cleared must not count in the new game: BuyHeroTwoTimes
        /// (and HeroStore) start only when no popup is open.
        /// </summary>
        [Fact]
        public void ClearingSavesWithAPopupOpenLetsTheNewTutorialGoOn()
        {
            var folder = VeteranDataFolder();
            Play(folder, "wait 1", "back", "wait 1", "tap HeroStoreButton", "wait 1", "test CLEAR SAVES", "wait 1",
                "tap Enemy(Clone)", "tap Cell0", "wait 9", "tap QuickBuyButton", "wait 4", "tap LootChest", "wait 20", "tap QuickBuyButton",
                "wait 1", "tap LootChest", "wait 20", "tap QuickBuyButton", "wait 1", "quit");

            // GetRawText compares the exact JSON: steps 1 to 4 passed in that order, even though
            // the store popup was open before the clear.
            Assert.Equal("[1,2,3,4]", Save(folder).GetProperty("Progress").GetProperty("PassedTutorialScenarios").GetProperty("$values").GetRawText());
        }
    }
}
