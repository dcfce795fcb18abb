/*
 * The currencies; the store and upgrade purchases here spend Coin.
 */
namespace Game.Enums
{
    public enum TypeMoney
    {
        Coin,
        Diamond
    }
}
