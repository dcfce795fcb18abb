/*
 * Keeps a three-floor view of the tower in a PlayerTowerData model and changes that model in place
 * instead of copying it. If the model has no Floors array, the constructor creates one: a Citadel
 * floor at index 0 and random floors above it. GoNextFloor moves every floor down one slot and
 * adds a new random floor at the top. GetFloorData reads one slot by index.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;

namespace CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas
{
    public class PlayerTowerDataWrapper
    {
        //--------------------------------------------CLASS FIELDS-------------------------------------------------

        #region CLASS FIELDS

        private PlayerTowerData playerToweData;

        #endregion


        //------------------------------------------------INIT-----------------------------------------------------

        public PlayerTowerDataWrapper(PlayerTowerData playerToweData)
        {
            this.playerToweData = playerToweData;
            // Only a null array causes seeding. An existing array is kept as it is, even if it is
            // empty or has a different length.
            if (this.playerToweData.Floors == null)
            {
                this.playerToweData.Floors = new TowerFloorData[3];
                this.playerToweData.Floors[0] = GetFirstFloorData();
                for (int i = 1; i < this.playerToweData.Floors.Length; i++)
                {
                    this.playerToweData.Floors[i] = GetRandomFloorData();
                }
            }
        }

        //-----------------------------------------INNER-LOGIC-----------------------------------------------------

        public TowerFloorData GetFloorData(int index)
        {
            // No bounds check is done here. An index outside 0..Floors.Length-1 throws
            // IndexOutOfRangeException.
            return playerToweData.Floors[index];
        }

        private TowerFloorData GetFirstFloorData()
        {
            return new TowerFloorData {TypeFloor = TowerFloorData.Type.Citadel};
        }

        private TowerFloorData GetRandomFloorData()
        {
            return new TowerFloorData {TypeFloor = TowerFloorData.Type.Random};
        }

        public void GoNextFloor()
        {
            // The loop must go upward so each slot copies i+1 before that slot is overwritten. For
            // example, [Citadel, A, B] becomes [A, B, new Random], so the Citadel floor is dropped
            // after the first advance.
            for (int i = 0; i < playerToweData.Floors.Length; i++)
            {
                if (i != playerToweData.Floors.Length - 1)
                {
                    playerToweData.Floors[i] = playerToweData.Floors[i + 1];
                }
                else
                {
                    playerToweData.Floors[i] = GetRandomFloorData();
                }
            }
        }
    }
}
