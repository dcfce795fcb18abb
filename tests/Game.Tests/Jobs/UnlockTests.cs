/*
 * Plays a new save along GameRun.Tutorial and shows the buttons at the start and after each loot
 * chest. It then fights two more rounds and restarts, checking that the buttons unlock one by one
 * and stay unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    public class UnlockTests
    {
        [Fact]
        public void ButtonsUnlockWithTheLocationAndStayAfterARestart()
        {
            // The tutorial's way takes a loot chest at each location from 0 to 2; a screen after each.
            var commands = new List<string> { "show Button:" };
            // Each show goes in after the command that follows a "tap LootChest", not right after
            // the chest tap.
            for (int i = 0; i < GameRun.Tutorial.Length; i++)
            {
                commands.Add(GameRun.Tutorial[i]);
                if (i > 0 && GameRun.Tutorial[i - 1] == "tap LootChest") commands.Add("show Button:");
            }
            commands.AddRange(PopupJobTests.Fight(2, 20));
            commands.AddRange(new[] { "wait 3", "show Button:", "quit" });
            var folder = NewDataFolder();
            var output = Play(folder, commands.ToArray());
            var restart = Play(folder, "show Button:");

            // Takes the third path part and cuts it at ':', so "Canvas/Buttons/InventoryButton:
            // ..." gives InventoryButton. QuickBuyButton is left out so that only unlocked buttons
            // count.
            string[] Unlocked(string[] screen) => screen.Select(l => l.Split('/')[2].Split(':')[0]).Where(b => b != "QuickBuyButton").ToArray();
            Assert.Empty(Unlocked(Screen(output, 1)));
            Assert.Equal(new[] { "InventoryButton" }, Unlocked(Screen(output, 2)));
            Assert.Equal(new[] { "HeroStoreButton", "InventoryButton" }, Unlocked(Screen(output, 3)));
            Assert.Equal(new[] { "HeroStoreButton", "InventoryButton", "UpgradesButton" }, Unlocked(Screen(output, 4)));
            var all = new[] { "HeroStoreButton", "InventoryButton", "HolyStrikeButton", "BlacksmithButton", "UpgradesButton" };
            // After the extra fights all five buttons show, in screen order, and the restart shows
            // the same five.
            Assert.Equal(all, Unlocked(Screen(output, 5)));
            Assert.Equal(all, Unlocked(Screen(restart)));
        }
    }
}
