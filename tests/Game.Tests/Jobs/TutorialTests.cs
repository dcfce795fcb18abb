using System.Linq;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class TutorialTests
    {
        private static int[] PassedSteps(string folder) => Save(folder).GetProperty("Progress").GetProperty("PassedTutorialScenarios")
            .GetProperty("$values").EnumerateArray().Select(x => x.GetInt32()).ToArray();

        [Fact]
        public void ANewPlayerPassesEveryStepInTheScenesOrderAndOnlyThePointedObjectTakesTaps()
        {
            var folder = NewDataFolder();
            var tapStep = Play(folder, "tap Cell0", "tap QuickBuyButton", "wait 1", "show Party/Value", "show Cell0/Reserved",
                "tap Enemy(Clone)", "show DamageText", "quit");
            var passed = PassedSteps(folder);
            var restart = Play(folder, "tap Enemy(Clone)", "show DamageText", "tap Cell0", "wait 1", "show Party/Value");

            // While Tap runs, the hero and the quick buy refuse taps; the enemy takes one.
            Assert.Equal(new[] { "Canvas/BattleBar/Party/Value: \"0/1\"" }, Screen(tapStep, 1));
            Assert.Empty(Screen(tapStep, 2));
            Assert.Single(Screen(tapStep, 3));
            Assert.Equal(new[] { 1 }, passed);
            // After a restart Tap is not shown again: the enemy refuses, SendToBattle takes the hero.
            Assert.Empty(Screen(restart, 1));
            Assert.Equal(new[] { "Canvas/BattleBar/Party/Value: \"1/1\"" }, Screen(restart, 2));

            // Tap, SendToBattle, BuyHero, BuyHeroTwoTimes, MergeHero, RevertHero, Inventory, HeroStore.
            var veteran = VeteranDataFolder();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8, 7 }, PassedSteps(veteran));
            Assert.Empty(Screen(Play(veteran, "wait 3", "show TutorialHand")));
        }

        /// <summary>
        /// Three quick buys before BuyHeroTwoTimes starts (the debug suite opened a fifth cell): the step passes at the next buy.
        /// </summary>
        [Fact]
        public void BuyHeroTwoTimesPassesWhenMoreQuickBuysCameBeforeIt()
        {
            var folder = NewDataFolder();
            Play(folder, "tap Enemy(Clone)", "tap Cell0", "wait 9", "tap LootChest", "wait 30", "tap LootChest", "wait 30", "tap LootChest",
                "wait 5", "test Add Tavern place", "tap QuickBuyButton", "tap QuickBuyButton", "tap QuickBuyButton", "wait 1", "tap QuickBuyButton",
                "wait 1", "quit");

            Assert.Equal(new[] { 1, 2, 3, 4 }, PassedSteps(folder));
        }
    }
}
