// Stand-in for the game's sound device (SoundController): it plays nothing and keeps what was played.
using System.Collections.Generic;

public enum SoundName
{
    LootChest,
    HolyStrike,
    UnitHero
}

public static class SoundController
{
    public static List<SoundName> Played { get; } = new List<SoundName>();

    public static void Play2D(SoundName sound, float volume = 1f)
    {
        Played.Add(sound);
    }
}
