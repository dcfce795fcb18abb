/*
 * Starts a new save, prints one screen and the events, and quits. It then checks that screen and
 * the save written on quitting.
 */
using System.Linq;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void AFreshSaveStartsWithOneFreeHeroAndTheTapTutorialOnTheEnemy()
        {
            var folder = NewDataFolder();
            var output = Play(folder, "show", "events", "quit");
            var screen = Screen(output);

            Assert.Contains(screen, l => l.StartsWith("World/Tavern/Cells/Cell0/Place/Hero(Clone)/Shield/ShieldLevel: \"1\""));
            Assert.DoesNotContain(screen, l => l.Contains("Cell0/Reserved"));
            Assert.Contains("Canvas/BattleBar/Party/Value: \"0/1\"", screen);
            // A fresh enemy has its full health, 80 of 80.
            Assert.Contains(screen, l => l.Contains("Enemy(Clone)/HealthBar/Value: \"80 / 80\""));
            Assert.Contains("Canvas/TutorialHand/Hand: image hand", screen);
            Assert.Contains("session_start", output);
            // Location 0: the first three floors, floor 0 without its number plate.
            Assert.Equal(3, screen.Count(l => l.EndsWith("/Background: sprite floor-citadel") || l.EndsWith("/Background: sprite floor-hall")));
            // Floor 0 has no number plate, so only plates 1 and 2 show.
            Assert.Equal(new[] { "1", "2" }, Texts(screen, "NumberPlate/Number"));

            var save = Save(folder);
            Assert.Equal(0, save.GetProperty("Battle").GetProperty("IdActualLocation").GetInt32());
            // Single: the save holds exactly one sword, and the next check matches it by uniqueId
            // as the selected one.
            var sword = save.GetProperty("Inventory").GetProperty("SwordItemList").GetProperty("$values").EnumerateArray().Single();
            Assert.Equal(sword.GetProperty("uniqueId").GetInt32(), save.GetProperty("Inventory").GetProperty("CurrentSelectedSwordID").GetInt32());
            // The first start counts as session 1.
            Assert.Equal(1, save.GetProperty("Statistic").GetProperty("Session").GetInt32());
        }
    }
}
