/*
 * Sends two Amplitude events through the shared Amplitude.Instance: one with no properties, and
 * one that carries the hero id under "id_hero".
 */
using System.Collections.Generic;

namespace AnaliticsScripts
{
    /// <summary>
    /// The game's analytics events, logged through Amplitude.
    /// </summary>
    public static class Analitics
    {
        public static void SessionStart()
        {
            Amplitude.Instance.logEvent("session_start");
        }

        public static void HeroWasOpened(int idHero)
        {
            Amplitude.Instance.logEvent("hero_was_opened", new Dictionary<string, object> { { "id_hero", idHero } });
        }
    }
}
