using System.Globalization;
using System.Linq;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The bars and what moves on the screen. Floor numbers after a location change: BattleJobTests.
    /// </summary>
    public class SceneryTests
    {
        /// <summary>
        /// The alpha the screen line shows, 1 when it shows none.
        /// </summary>
        private static double Alpha(string line) =>
            line.Contains("(alpha ") ? double.Parse(line.Split("(alpha ")[1].TrimEnd(')'), CultureInfo.InvariantCulture) : 1;

        [Fact]
        public void TheBarsShowCoinsThePartyAndCoinsPerSecondOnceTheFirstHeroWasSent()
        {
            var output = Play(NewDataFolder(), "show Canvas/", "tap Enemy(Clone)", "tap Cell0", "wait 1.2", "show Canvas/");
            string[] Bars(int show) => Screen(output, show).Where(l => l.Contains("Bar/")).ToArray();

            Assert.Equal(new[] { "Canvas/PlayerBar/Coins/Value: \"0\"", "Canvas/BattleBar/Party/Value: \"0/1\"" }, Bars(1));
            // A level-0 hero earns a coin a turn of 1.1 s.
            Assert.Equal(new[] { "Canvas/PlayerBar/CoinsPerSecond/Value: \"1\"", "Canvas/PlayerBar/Coins/Value: \"2\"",
                "Canvas/BattleBar/Party/Value: \"1/1\"" }, Bars(2));
            // Large sums as the bars show them: two decimals at most.
            Assert.Equal("1.23K", 1230d.FormatBigNumeric());
        }

        [Fact]
        public void TheTapRippleAndTheTextEffectsFadeAway()
        {
            var output = Play(VeteranDataFolder(), "wait 0.3", "tap Enemy(Clone)", "show", "wait 0.3", "show", "wait 0.2", "show", "wait 0.6", "show");
            string Ripple(int show) => Screen(output, show).SingleOrDefault(l => l.StartsWith("World/Ripples/"));
            string TapDamage(int show) => Screen(output, show).SingleOrDefault(l => l.Contains("DamageText(Clone)/Group/Text: \"20\""));

            Assert.True(Alpha(Ripple(1)) > Alpha(Ripple(2)));
            Assert.Null(Ripple(3));
            Assert.True(Alpha(TapDamage(1)) > Alpha(TapDamage(3)));
            Assert.Null(TapDamage(4));
        }
    }
}
