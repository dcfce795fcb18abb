/*
 * Common contract for units: a type tag, the data object behind the unit, Init to bind that data
 * and ClearUnit to drop it.
 */
using CoreScripts.PlayerData.SaveModels.GameItems;
using Game.Enums;
using UnityEngine;

namespace Game.Units
{
   public abstract class Unit : MonoBehaviour
    {
        public abstract TypeGameUnit GetTypeGameUnit { get; }

        public abstract GameUnitData GetGameUnitData { get; }

        public abstract void Init(GameUnitData data);

        public abstract void ClearUnit();
    }
}
