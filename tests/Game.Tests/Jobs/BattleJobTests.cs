/*
 * Plays battles in the example game's own process through GameRun and checks what its screens
 * print and, in one case, what it saved. The tests cover turn damage and pay, a tap's hit, a
 * fallen enemy's chest and the next floor, and the holy strike. Most tests start from the
 * veteran's save; one starts from a new player's folder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.Jobs.GameRun;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The veteran's party: a level-1 hero (damage 20) with the equipped level-1 sword (x1.25); "test Add Party place"
    /// and a tap on cell 0 add the level-0 hero (damage 10).
    /// </summary>
    public class BattleJobTests
    {
        /// <summary>
        /// The coins of one screen, parsed from the only Coins/Value text on it.
        /// </summary>
        private static int Coins(string[] screen) => int.Parse(Texts(screen, "Coins/Value").Single());

        [Fact]
        public void EveryTurnThePartyHitsTheEnemyAndEarnsWhileTheEnemyHeals()
        {
            // The plain "show" is screen 1, the 200 "show BattleFX" screens are 2 to 201, and
            // "show Coins/Value" is 202, since Screen counts every command that starts with show.
            var commands = new List<string> { "wait 0.1", "show", "test Add Party place", "tap Cell0" };
            for (int i = 1; i <= 200; i++)
            {
                commands.AddRange(new[] { "wait 0.5", "show BattleFX" });
                // Taps the loot chest on every eighth turn, 25 times in the 200.
                if (i % 8 == 0) commands.Add("tap LootChest");
            }
            commands.Add("show Coins/Value");
            var output = Play(VeteranDataFolder(), commands.ToArray());
            // The sword's x1.25 on 10 gives 12.5, shown as 13; on 20 it gives 25, and the critical
            // double gives 50.
            var effects = Enumerable.Range(2, 200).SelectMany(n => Screen(output, n)).ToArray();

            Assert.Matches(new Regex(@"^\d+ / 270$"), Texts(Screen(output), "HealthBar/Value").Single());
            // Damage is the hero's x the sword's 1.25, doubled by a critical hit (CriticalDamage level 0).
            Assert.Equal(new[] { "13", "25", "50" }, Texts(effects, "DamageText(Clone)/Group/Text").Distinct().OrderBy(t => t));
            Assert.Equal(new[] { "1", "2" }, Texts(effects, "MoneyText(Clone)/Group/Text").Distinct().OrderBy(t => t));
            Assert.Contains("CRITICAL", Texts(effects, "CriticalText(Clone)/Group/Text"));
            Assert.NotEmpty(Texts(effects, "HealText(Clone)/Group/Text"));
            // Over the 200 half-second turns, the coins must grow by more than 100.
            Assert.True(Coins(Screen(output, 202)) > Coins(Screen(output)) + 100);
        }

        [Fact]
        public void ATapHitsWithTheStrongestPartyHeroAndPaysAPartOfIt()
        {
            var output = Play(VeteranDataFolder(), "wait 0.3", "test Add Party place", "tap Cell0", "wait 0.5", "show", "tap Enemy(Clone)", "show");
            var before = Screen(output, 1);
            var after = Screen(output, 2);

            // The one new damage text is 20, the level-1 hero's damage without the sword's 1.25,
            // and the tap pays one coin.
            Assert.Equal(new[] { "20" }, Texts(after, "DamageText(Clone)/Group/Text").Except(Texts(before, "DamageText(Clone)/Group/Text")));
            Assert.Equal(Coins(before) + 1, Coins(after));
        }

        [Fact]
        public void ADefeatedEnemyLeavesALootChestThenTheNextFloorBringsAStrongerOne()
        {
            // A new player: the Tap and SendToBattle tutorial steps, then the first enemy falls (the chest takes taps).
            var folder = NewDataFolder();
            var output = Play(folder, "tap Enemy(Clone)", "tap Cell0", "wait 12", "show", "tap LootChest", "wait 5", "show", "quit");
            var chest = Screen(output, 1);
            var next = Screen(output, 2);

            Assert.Contains("World/Battle/LootChest: sprite chest-closed", chest);
            Assert.DoesNotContain(chest, l => l.Contains("HealthBar"));
            // Before the chest is opened the plates show floors 1 and 2; after it, 3 is printed
            // ahead of them.
            Assert.Equal(new[] { "1", "2" }, Texts(chest, "NumberPlate/Number"));
            Assert.Equal(new[] { "3", "1", "2" }, Texts(next, "NumberPlate/Number"));
            // The enemy of location 1 has at most 120 health.
            Assert.Matches(new Regex(@"^\d+ / 120$"), Texts(next, "HealthBar/Value").Single());
            Assert.Contains("World/Battle/EnemySide/EnemyPosition/Enemy(Clone)/Skin: sprite enemy-1", next);
            Assert.Equal(new[] { "1" }, Texts(next, "Slot0/Hero(Clone)/Shield/ShieldLevel"));
            Assert.Contains("Canvas/Buttons/InventoryButton/Attention: image attention", next);

            // Save reads prefs.json from the folder after the run has ended.
            var save = Save(folder);
            Assert.Equal(1, save.GetProperty("Battle").GetProperty("IdActualLocation").GetInt32());
            Assert.Equal(2, save.GetProperty("Inventory").GetProperty("SwordItemList").GetProperty("$values").GetArrayLength());
            Assert.True(save.GetProperty("Progress").GetProperty("UserPathData").GetProperty("IsTheFirstBossKilled").GetBoolean());
        }

        [Fact]
        public void TheHolyStrikeFromLocation4KillsTheEnemyAfterItsAnimationThenCoolsDown()
        {
            // Taps on the enemy during the strike (30 frames) do not take the kill from it.
            var output = Play(VeteranDataFolder(), new[] { "wait 0.1", "show HolyStrike", "wait 16", "tap LootChest", "wait 5", "show HolyStrike",
                "tap HolyStrikeButton" }.Concat(Enumerable.Repeat("tap Enemy(Clone)", 30)).Concat(new[] { "wait 8.4", "show", "wait 1", "show" }).ToArray());

            // At the start the HolyStrike filter prints nothing; after a kill and 21 more seconds,
            // the button is printed as ready.
            Assert.Empty(Screen(output, 1));
            Assert.Equal(new[] { "Canvas/Buttons/HolyStrikeButton: [button]", "Canvas/Buttons/HolyStrikeButton/Label: \"Holy strike\"",
                "Canvas/Buttons/HolyStrikeButton/Ready: \"READY\"" }, Screen(output, 2));
            var striking = Screen(output, 3);
            Assert.Contains("World/Battle/HolyStrike/DarkOverlay: sprite dark-overlay", striking);
            // 8.4 seconds after the button is tapped, the dark overlay is on and the enemy still
            // has its health bar.
            Assert.Single(Texts(striking, "HealthBar/Value"));
            var struck = Screen(output, 4);
            Assert.DoesNotContain(struck, l => l.Contains("HealthBar") || l.Contains("DarkOverlay"));
            Assert.Contains("World/Battle/LootChest: sprite chest-closed", struck);
            // A second later the enemy has fallen to the strike's damage, the button is not
            // pressable, and its timer text starts with 00 and then 04.
            Assert.Contains("9999999999999999999999", Texts(struck, "DamageText(Clone)/Group/Text"));
            Assert.Contains("Canvas/Buttons/HolyStrikeButton: [button, not pressable]", struck);
            Assert.Matches(new Regex(@"^00\D+04\D+\d\d$"), Texts(struck, "HolyStrikeButton/Timer/Time").Single());
        }
    }
}
