using System;
using Game.Enums;
using Game.Units;
using UnityEngine;

namespace Game.Battle
{
    /// <summary>
    /// One side of the battle: the party or the enemy.
    /// </summary>
    public interface IBattleSide
    {
        void Init(Func<TypeGameUnit, Transform, Unit> getUnitFromPool);

        double GetHealth { get; }

        void SetDamage(double damage);

        double SelfHeal();

        bool IsReadyToBattle { get; }
    }
}
