/*
 * The upgrades; UpgradesPopup builds one line per value, in this order.
 */
namespace Game.Enums
{
    public enum TypeUpgrade
    {
        Greed,
        HolyStrike,
        CriticalDamage,
        PowerTap
    }
}
