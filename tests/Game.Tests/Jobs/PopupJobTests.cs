/*
 * Drives the game through scripted command runs on the veteran's save folder and checks the lines
 * that each "show" prints, where Screen(output, n) is the n-th show's lines. The static helpers
 * turn those lines into numbers: Number joins a line's digits, Seconds reads a timer from them and
 * Coins finds the player bar's coin value. Fight builds the battle rounds that UnlockTests also
 * reuses. One test instead runs the engine in this process and calls the popup controller itself.
 * That test resets the engine and the player data at the end so no state carries into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using UI.Popups.Controllers;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hero store, upgrades, inventory and blacksmith popups, played from a veteran's save
    /// (location 3, heroes in cells 0, 1 (party) and 3, ~17 coins). A restart after the veteran's run
    /// counts as an absence, so the blacksmith popup may open first: "back" closes it.
    /// </summary>
    public class PopupJobTests
    {
        /// <summary>
        /// Lets the battle run, taking each loot chest so that it goes on.
        /// </summary>
        internal static IEnumerable<string> Fight(int rounds, double seconds = 10) =>
            Enumerable.Repeat(new[] { $"wait {seconds}", "tap LootChest" }, rounds).SelectMany(x => x);

        /// <summary>
        /// Joins every digit of the line, in order, into one number: "Canvas/PlayerBar/Coins/Value:
        /// \"17\"" gives 17. It suits lines whose path holds no digit, and a line with no digit at
        /// all makes int.Parse throw.
        /// </summary>
        private static int Number(string line) => int.Parse(new string(line.Where(char.IsDigit).ToArray()));

        /// <summary>
        /// A timer's "hh mm ss" in seconds.
        /// </summary>
        private static int Seconds(string line)
        {
            // The digits read as hhmmss: "03 59 00" gives 35900, so 3 h is 10800 s, 59 min is 3540
            // s and 0 s is left, 14340 s in all.
            int n = Number(line);
            return n / 10000 * 3600 + n / 100 % 100 * 60 + n % 100;
        }

        /// <summary>
        /// Single throws unless exactly one line is the coins value, so the show must hold the
        /// player bar's coins once.
        /// </summary>
        private static int Coins(string[] screen) => Number(screen.Single(l => l.StartsWith("Canvas/PlayerBar/Coins/Value")));

        [Fact]
        public void TheHeroStoreSellsAHeroIntoTheTavernAndRefusesWithoutCoins()
        {
            // Shows 1 to 6: the store items and the coins, then the coins and cell 2 after each of
            // the two Buy taps.
            var output = Play(VeteranDataFolder(), "tap HeroStoreButton", "wait 0.5", "show StoreItem", "show Coins/Value",
                "tap StoreItem(Clone)/Buy#2", "show Coins/Value", "show Cell2/Place", "tap StoreItem(Clone)/Buy", "show Coins/Value", "show Cell2/Place");

            var store = Screen(output, 1);
            Assert.Contains(store, l => l.EndsWith("StoreItem(Clone)/Face: image hero-face-1"));
            Assert.Contains(store, l => l.EndsWith("StoreItem(Clone)/Price: \"20\""));
            // The coins are below the 20 price the store shows, and the Buy#2 tap that follows
            // changes neither the coins nor cell 2.
            Assert.True(Coins(Screen(output, 2)) < 20);
            Assert.Equal(Coins(Screen(output, 2)), Coins(Screen(output, 3)));
            Assert.Empty(Screen(output, 4));
            // The first item's Buy goes through, spending more than 10 coins and putting a hero
            // whose shield reads 1 into cell 2.
            Assert.True(Coins(Screen(output, 5)) < Coins(Screen(output, 3)) - 10);
            Assert.Contains("World/Tavern/Cells/Cell2/Place/Hero(Clone)/Shield/ShieldLevel: \"1\"", Screen(output, 6));
        }

        [Fact]
        public void EachUpgradeIsBoughtForCoinsAndShowsInBattle()
        {
            // Show 1 comes before the battle has earned coins, and every level still reads 0
            // there. Dragging cell 3 onto cell 1 merges two level-1 heroes, so the party's
            // strongest hero is level 2.
            var commands = new List<string> { "wait 1", "tap UpgradesButton", "wait 1", "tap UpgradeLine(Clone)/Buy#1", "show UpgradeLine(Clone)/Level",
                "tap UpgradesPopup(Clone)/Window/Close", "drag Cell3 Cell1", "wait 2", "tap Cell1" };
            // Ten rounds of battle and chests earn the coins the later Buy taps need.
            commands.AddRange(Fight(10));
            // "show 0.96)": the texts that the tap has just raised.
            commands.AddRange(new[] { "wait 3", "tap UpgradesButton", "wait 1", "tap Enemy(Clone)", "show 0.96)",
                "tap UpgradeLine(Clone)/Buy#4", "tap Enemy(Clone)", "show 0.96)", "tap UpgradeLine(Clone)/Buy#1", "tap Enemy(Clone)", "show 0.96)",
                "tap UpgradeLine(Clone)/Buy#3" });
            // Shows 5 to 124: 120 half-second rounds give the battle many chances to land the
            // critical hit that the "113" check looks for anywhere in the output.
            commands.AddRange(Enumerable.Repeat(new[] { "wait 0.5", "tap LootChest", "show DamageText" }, 120).SelectMany(x => x));
            commands.AddRange(new[] { "tap HolyStrikeButton", "wait 3", "show HolyStrikeButton/Timer", "tap UpgradeLine(Clone)/Buy#2",
                "show HolyStrikeButton/Timer", "show UpgradeLine(Clone)/Level" });
            var output = Play(VeteranDataFolder(), commands.ToArray());

            Assert.All(Screen(output, 1), l => Assert.EndsWith("\"0\"", l));
            // A tap: the strongest party hero's damage (level 2: 40) x PowerTap, 5% of it in coins x Greed.
            Assert.Equal(new[] { "\"40\"", "\"2\"" }, Screen(output, 2).Select(l => l.Split(' ')[1]));
            // After Buy#4 the tap hits for 60 instead of 40, and its coins follow, 5% of 60 being
            // 3.
            Assert.Equal(new[] { "\"60\"", "\"3\"" }, Screen(output, 3).Select(l => l.Split(' ')[1]));
            // Buy#1 leaves the damage at 60 and lifts the coins from 3 to 4.
            Assert.Equal(new[] { "\"60\"", "\"4\"" }, Screen(output, 4).Select(l => l.Split(' ')[1]));
            // A critical hit: 40 x sword 1.25 x CriticalDamage 2.25.
            Assert.Contains("World/Battle/BattleFX/DamageText(Clone)/Group/Text: \"113\"", output);
            // Shows 125 and 126 read the Holy Strike timer before and after Buy#2, which takes
            // exactly 30 s off the remaining time.
            Assert.Equal(30, Seconds(Screen(output, 125).Single()) - Seconds(Screen(output, 126).Single()));
            // Show 127: every upgrade line reads level 1, one purchase each.
            Assert.All(Screen(output, 127), l => Assert.EndsWith("\"1\"", l));
            Assert.DoesNotContain("ERROR", output);
        }

        [Fact]
        public void OpeningTheInventoryClearsItsMarkerAndAnotherSwordChangesTheHeroesSwordsAndDamage()
        {
            // Shows 1 to 7 are the blade before, the inventory marker after the chest, the marker
            // after opening the inventory, then the blade, the equipped mark and two damage texts
            // after equipping.
            var output = Play(VeteranDataFolder(), "wait 1", "back", "show Blade", "wait 20", "tap LootChest", "wait 3",
                "show Attention", "tap InventoryButton", "wait 1", "show Attention", "tap InventoryItem(Clone)/Equip", "wait 0.1",
                "show Blade", "show InventoryItem(Clone)/Equipped", "wait 2", "show DamageText", "wait 1.5", "show DamageText");

            Assert.Equal(new[] { "World/Battle/Party/Slot0/Hero(Clone)/Sword/Blade: sprite sword-15" }, Screen(output, 1));
            Assert.Equal(new[] { "Canvas/Buttons/InventoryButton/Attention: image attention" }, Screen(output, 2));
            Assert.Empty(Screen(output, 3));
            // The first sword of the list (x1) replaces the equipped one (x1.25): a level-1 hero hits for 20.
            Assert.Equal(new[] { "World/Battle/Party/Slot0/Hero(Clone)/Sword/Blade: sprite sword-7" }, Screen(output, 4));
            Assert.Single(Screen(output, 5));
            // Split(" (")[0] drops a trailing part such as " (alpha 0.5)", so the text compares
            // exactly. The two shows are searched together because either may carry the hit.
            Assert.Contains("World/Battle/BattleFX/DamageText(Clone)/Group/Text: \"20\"", Screen(output, 6).Concat(Screen(output, 7)).Select(l => l.Split(" (")[0]));
        }

        [Fact]
        public void TheBlacksmithGivesASwordEveryFourHoursAndOpensAfterAnAbsence()
        {
            var folder = VeteranDataFolder();
            var commands = new List<string> { "wait 1", "back", "wait 1" };
            commands.AddRange(Fight(2, 20));
            // wait 14400 is the four hours after which show 4 finds the button reading READY.
            commands.AddRange(new[] { "wait 3", "show BlacksmithButton/Timer", "wait 60", "show BlacksmithButton/Timer",
                "tap BlacksmithButton", "wait 1", "tap BlacksmithPopup(Clone)/Window/Take", "show BlacksmithPopup(Clone)/Window/",
                "tap BlacksmithPopup(Clone)/Window/Close", "wait 14400", "show BlacksmithButton/", "tap BlacksmithButton", "wait 1",
                "tap BlacksmithPopup(Clone)/Window/Take", "wait 1", "show BlacksmithPopup(Clone)/Window/", "show BlacksmithButton/Timer", "quit" });
            var output = Play(folder, commands.ToArray());
            // A second run on the same folder after the quit counts as an absence, so the popup
            // opens by itself. Take is not pressable because the sword was just taken.
            var comingBack = Play(folder, "wait 1", "show BlacksmithPopup");

            int first = Seconds(Screen(output, 1).Single());
            // The timer runs from before the fights, so it lies between 3 h (10800 s) and one
            // second under 4 h (14399 s).
            Assert.InRange(first, 3 * 3600, 4 * 3600 - 1);
            Assert.Equal(60, first - Seconds(Screen(output, 2).Single()));
            var refusing = Screen(output, 3);
            Assert.Contains("Canvas/PopupLayer/BlacksmithPopup(Clone)/Window/Take: [button, not pressable]", refusing);
            Assert.DoesNotContain(refusing, l => l.Contains("NewSword"));
            Assert.Contains("Canvas/Buttons/BlacksmithButton/Ready: \"READY\"", Screen(output, 4));
            var given = Screen(output, 5);
            Assert.Contains(given, l => l.StartsWith("Canvas/PopupLayer/BlacksmithPopup(Clone)/Window/NewSword: image sword-"));
            // Taking the sword restarts the timer at 4 h, and the 1 s wait after it leaves 14397
            // to 14399 s.
            Assert.InRange(Seconds(Screen(output, 6).Single()), 4 * 3600 - 3, 4 * 3600 - 1);
            Assert.Contains(Screen(comingBack), l => l.EndsWith("Take: [button, not pressable]"));
        }

        /// <summary>
        /// In this process, on the example's scenes: these popups open only when a caller asks the
        /// scene's GameScenePopupController.
        /// </summary>
        [Fact]
        public void PopupsThatNoFlowOpensShowWhatTheyAreGivenAndCloseFromTheirButtons()
        {
            // Points the save folder at the veteran's save and drops the loaded player data, so
            // that Init reads it from there. Escape then closes the blacksmith popup, as "back"
            // does in the scripted runs.
            EngineHost.Reset();
            Application.persistentDataPath = VeteranDataFolder();
            PlayerData.Destroy();
            Example.Scenes.Register();
            EngineHost.LoadScene("Init");
            EngineHost.Wait(1);
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Wait(1);
            try
            {
                // Each popup below is opened through this controller of the loaded scene.
                var popups = EngineHost.Find("Popups").GetComponent<GameScenePopupController>();
                // The coins and the enemy level are read before any popup opens, as bases for the
                // collect check and for the defeat popup's face and level.
                double coins = PlayerData.DataResources.Coins;
                int enemy = PlayerData.DataBattle.EnemyData.GetLevel;
                bool defeatClosed = false;

                // Opens the popup and keeps its window lines as shown, then closes it with the
                // named button. It checks that no screen line names the popup any more and returns
                // the lines seen while the popup was open.
                string[] OpenAndClose(Action open, string popup, string button)
                {
                    open();
                    EngineHost.Wait(1);
                    var shown = EngineHost.TextScreen().Split('\n').Where(l => l.Contains(popup + "(Clone)/Window/")).ToArray();
                    EngineHost.Tap(EngineHost.Find(popup + "(Clone)/Window/" + button));
                    EngineHost.Wait(1);
                    Assert.DoesNotContain(popup, EngineHost.TextScreen());
                    return shown;
                }

                const string window = "Canvas/PopupLayer/{0}(Clone)/Window/{1}";
                Assert.Contains(string.Format(window, "StartCollectPopup", "Coins: \"250\""), OpenAndClose(() => popups.OpenStartCollectPopup(250), "StartCollectPopup", "Collect"));
                // The check is "at least" because the battle can add coins during the waits as
                // well as the 250 collected.
                Assert.True(PlayerData.DataResources.Coins >= coins + 250);
                // A default PlayerLevelUpData shows level 0.
                Assert.Contains(string.Format(window, "PlayerLevelUpPopup", "Level: \"0\""), OpenAndClose(() => popups.OpenPlayerLevelUpPopup(new PlayerLevelUpData()), "PlayerLevelUpPopup", "Close"));
                var defeat = OpenAndClose(() => popups.OpenEnemyDefeatPopup(() => defeatClosed = true), "EnemyDefeatPopup", "Close");
                Assert.Contains(string.Format(window, "EnemyDefeatPopup", $"Face: image enemy-{enemy}"), defeat);
                // The popup shows the enemy's face by its level and the next level: a level-4
                // enemy gives enemy-4 and "5".
                Assert.Contains(string.Format(window, "EnemyDefeatPopup", $"Level: \"{enemy + 1}\""), defeat);
                // Closing the popup ran the callback given to OpenEnemyDefeatPopup.
                Assert.True(defeatClosed);
                Assert.Contains(string.Format(window, "NewLocationPopup", "Location: \"7\""), OpenAndClose(() => popups.OpenNewLocationPopup(7), "NewLocationPopup", "Close"));
                Assert.Contains(OpenAndClose(popups.OpenDiscordPopup, "DiscordPopup", "Close"), l => l.Contains("Title: \"Join our community"));
                // Opening the Discord popup marks it as seen in the statistic data.
                Assert.True(PlayerData.DataStatistic.HasSeenDiscordPopup);
                Assert.Empty(EngineHost.Errors);
            }
            finally
            {
                // Runs even when an assert fails, so that the engine and the player data loaded
                // from the veteran's folder do not reach later tests.
                EngineHost.Reset();
                PlayerData.Destroy();
            }
        }

        [Fact]
        public void BackClosesOnlyTheTopPopup()
        {
            var output = Play(VeteranDataFolder(), "wait 1", "back", "wait 1", "tap HeroStoreButton", "wait 1", "tap InventoryButton",
                "wait 1", "show Title", "back", "wait 1", "show Title");

            // The store and the inventory are both open, so two titles show.
            Assert.Equal(2, Screen(output, 1).Length);
            // back closes the inventory, which opened last, and leaves the store.
            Assert.Equal(new[] { "Canvas/PopupLayer/StorePopup(Clone)/Window/Title: \"Heroes\"" }, Screen(output, 2));

            // The lowest of three popups closed from its button: back still closes the top one.
            output = Play(VeteranDataFolder(), "wait 1", "back", "wait 1", "tap HeroStoreButton", "wait 1", "tap InventoryButton", "wait 1",
                "tap UpgradesButton", "wait 1", "tap StorePopup(Clone)/Window/Close", "wait 1", "back", "wait 1", "show Title");
            // With the store closed from its button, back closes the upgrades popup on top and
            // leaves the inventory.
            Assert.Equal(new[] { "Canvas/PopupLayer/InventoryPopup(Clone)/Window/Title: \"Inventory\"" }, Screen(output, 1));
        }
    }
}
