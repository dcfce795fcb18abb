/*
 * Picks whether the input module passes every gesture or only Tappable ones.
 */
namespace Tools.InputModule.Enums
{
    public enum TypeTapMode
    {
        CanTapEverything,
        OnlyTappable
    }
}
