namespace CoreScripts.PlayerData.SaveModels.PlayerDatas.Other
{
    /// <summary>
    /// A creature (hero level) the player has opened, and how often it was bought.
    /// </summary>
    public class CreatureCollectionItem
    {
        public CreatureCollectionItem(int idCreature)
        {
            IdCreature = idCreature;
        }

        public int IdCreature { get; }

        public int TimesPurchased { get; set; }
    }
}
