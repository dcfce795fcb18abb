using System.Linq;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class SaveTests
    {
        private static readonly string[] Kept = { "ShieldLevel", "Reserved", "Blade", "Number:", "Coins/Value", "Price", "Party/Value", "Skin: sprite enemy", "Tutorial" };

        [Fact]
        public void LeavingSavesAndARestartShowsTheSameGame()
        {
            var folder = VeteranDataFolder();
            // A hero bought into cell 2, the party hero of cell 1 swapped for the one of cell 3.
            var before = Screen(Play(folder, "wait 0.1", "tap QuickBuyButton", "tap Cell1", "tap Cell3", "wait 0.5", "show", "quit"));
            var saved = Save(folder);
            var after = Screen(Play(folder, "show", "quit"));
            var restored = Save(folder);

            Assert.Equal(before.Where(l => Kept.Any(l.Contains)), after.Where(l => Kept.Any(l.Contains)));
            Assert.Contains("World/Tavern/Cells/Cell3/Reserved: sprite reserved-marker", after);
            Assert.DoesNotContain(after, l => l.Contains("Tutorial"));
            // The save holds the enemy's health as the bar showed it; the game heals the enemy in full on a start.
            var enemy = saved.GetProperty("Battle").GetProperty("EnemyData");
            Assert.Equal($"{enemy.GetProperty("Health").GetDouble().FormatBigNumeric()} / 270", Texts(before, "HealthBar/Value").Single());
            Assert.EndsWith(" / 270", Texts(after, "HealthBar/Value").Single());
            // Swords, collection, passed tutorial steps, tavern, party and location come back as they were saved.
            Assert.Equal(saved.GetProperty("Inventory").GetRawText(), restored.GetProperty("Inventory").GetRawText());
            Assert.Equal(saved.GetProperty("Progress").GetRawText(), restored.GetProperty("Progress").GetRawText());
            Assert.Equal(saved.GetProperty("Resources").GetProperty("TavernPlaces").GetRawText(), restored.GetProperty("Resources").GetProperty("TavernPlaces").GetRawText());
            Assert.Equal(saved.GetProperty("Battle").GetProperty("PartyHeroIds").GetRawText(), restored.GetProperty("Battle").GetProperty("PartyHeroIds").GetRawText());
            Assert.Equal(3, restored.GetProperty("Battle").GetProperty("IdActualLocation").GetInt32());
            Assert.Equal(8, restored.GetProperty("Progress").GetProperty("PassedTutorialScenarios").GetProperty("$values").GetArrayLength());
        }
    }
}
