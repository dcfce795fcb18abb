/*
 * Picks a floor's background by casting its TypeFloor value to an index, so floorBackgrounds must
 * be ordered to match those values.
 */
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using UnityEngine;

namespace Game.Tower
{
    public class TowerFloorDesigner : MonoBehaviour
    {
        [SerializeField] private Sprite[] floorBackgrounds = null;

        public void BuildFloor(TowerFloor floor, TowerFloorData floorData)
        {
            floor.SetBackground(floorBackgrounds[(int)floorData.TypeFloor]);
        }
    }
}
