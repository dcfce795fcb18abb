using System.Linq;
using Xunit;

namespace Game.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void AFreshSaveStartsWithOneFreeHeroAndTheTapTutorialOnTheEnemy()
        {
            var output = GameRun.Play(GameRun.NewDataFolder(), "show", "events");
            var screen = GameRun.Screen(output);

            Assert.Contains(screen, l => l.StartsWith("World/Tavern/Cells/Cell0/Place/Hero(Clone)/Shield/ShieldLevel: \"1\""));
            Assert.DoesNotContain(screen, l => l.Contains("Cell0/Reserved"));
            Assert.Contains("Canvas/BattleBar/Party/Value: \"0/1\"", screen);
            Assert.Contains(screen, l => l.Contains("Enemy(Clone)/HealthBar/Value: \"80 / 80\""));
            Assert.Contains("Canvas/TutorialHand/Hand: image hand", screen);
            Assert.Contains("session_start", output);
        }
    }
}
