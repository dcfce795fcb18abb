/*
 * Checks the pause reminder: a new player's pause schedules nothing. The veteran's pause schedules
 * one reminder at 14400 s (4 h), and the next resume removes it, so the second printing is empty.
 */
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class ReminderTests
    {
        [Fact]
        public void PausingAfterTheTutorialSchedulesOneReminderInFourHoursAndResumingCancelsIt()
        {
            var newPlayer = Play(NewDataFolder(), "pause", "notifications");
            var veteran = Play(VeteranDataFolder(), "wait 1", "pause", "resume", "pause", "notifications", "resume", "notifications");

            Assert.Empty(Printed(newPlayer, "notifications"));
            Assert.Equal(new[] { "(0, 14400, A new sword!, A new epic sword is ready!", "Go back to the game ant take it!)" }, Printed(veteran, "notifications"));
            Assert.Empty(Printed(veteran, "notifications", 2));
        }
    }
}
