/*
 * The kinds of popup, one name each; several share names with popup classes here.
 */
namespace UI.Popups.Enums
{
    public enum TypePopup
    {
        StartCollect,
        NewHeroPopup,
        PlayerLevelUp,
        StorePopup,
        DiscordPopup,
        EnemyDefeat,
        NewLocation,
        Inventory,
        Upgrades,
        Blacksmith
    }
}
