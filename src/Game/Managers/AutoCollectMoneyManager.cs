/*
 * Estimates the money earned while the player was away, from the heroes placed in the battle
 * party. The absence counts for at most one hour. Each occupied party place adds the reward for
 * its hero's level divided by 1.6. The resulting sum is paid once per ten seconds of absence.
 */
using UnityEngine;

namespace Game.Managers
{
    public class AutoCollectMoneyManager
    {
        public bool IsMoneyBoxAvailable
        {
            get { return true; }
        }

        public double CountMoneyInMoneyBox(double savedSyncTime, double timeOfAbsenceInSec)
        {
            if (timeOfAbsenceInSec > 3600d)
            {
                timeOfAbsenceInSec = 3600d;
            }

            double rewardPerTick = 0d;
            // Scans at most ten places and stops early at the number of available party places;
            // empty places add nothing.
            for (int i = 0; i < 10; i++)
            {
                if (i == CoreScripts.PlayerData.PlayerData.DataBattle.GetNumberOfAvailablePartyPlaces)
                    break;

                if (CoreScripts.PlayerData.PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i) != null)
                {
                    var reward = CoreScripts.Balance.GetReward(
                        CoreScripts.PlayerData.PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i).GetLevel);
                    rewardPerTick += reward / 1.6f;
                }
            }
            
            
            return timeOfAbsenceInSec * rewardPerTick * 0.1f;
        }
    }
}
