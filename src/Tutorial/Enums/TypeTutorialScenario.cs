namespace Tutorial.Enums
{
    /// <summary>
    /// The tutorial steps; None means that no step is running.
    /// </summary>
    public enum TypeTutorialScenario
    {
        None = 0,
        Tap,
        SendToBattle,
        BuyHero,
        BuyHeroTwoTimes,
        MergeHero,
        RevertHero,
        HeroStore,
        Inventory
    }
}
