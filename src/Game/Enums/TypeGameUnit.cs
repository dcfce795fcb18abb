namespace Game.Enums
{
    /// <summary>
    /// What a unit is: a hero, a crate that opens into a hero, or the enemy of a floor.
    /// </summary>
    public enum TypeGameUnit
    {
        Hero,
        Box,
        Enemy
    }
}
