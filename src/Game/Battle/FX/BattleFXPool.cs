/*
 * Keeps reusable pools of floating text effects for money, damage, critical hits and heals, and
 * passes the holy strike animation and its reset on to a single HolyStrike. Each Get method scans
 * its list for the first effect whose IsActive is false and otherwise instantiates a new one, so
 * the pools only grow. An effect counts as busy only after its own Show runs, so callers should
 * show the returned effect before asking for another of the same kind.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Battle.FX
{
    public class BattleFXPool : MonoBehaviour
    {
        #region CONST_VALUES

        /// <summary>
        /// Initialize pre-creates this many damage effects and this many money effects; the
        /// critical and heal pools start empty and are filled on first use.
        /// </summary>
        private const int _startNumberOfMoneyText = 5;

        #endregion


        #region INSPECTOR_CONTROLLED_FIELDS

        [SerializeField] private Transform fxContainer;
        [SerializeField] private TextEffect moneyEffectPrefab;
        [SerializeField] private TextEffect damageEffectPrefab;
        [SerializeField] private TextEffect criticalEffectPrefab;
        [SerializeField] private TextEffect healEffectPrefab;
        [SerializeField] private HolyStrike holyStrike;

        #endregion


        /// <summary>
        /// None of the four lists ever shrinks; an effect becomes reusable once its Show tween
        /// completes and clears IsActive.
        /// </summary>
        private List<TextEffect> healFXPool = new();
        private List<TextEffect> moneyFXPool = new();
        private List<TextEffect> damageFXPool = new();
        private List<TextEffect> criticalFXPool = new();
        


        public void Initialize()
        {
            for (var i = 0; i < _startNumberOfMoneyText; i++)
            {
                CreateDamageFX();
                CreateMoneyFX();
            }
        }

        private TextEffect CreateMoneyFX()
        {
            // New effects spawn at the world origin under fxContainer and wait there until Show
            // positions them.
            var moneyEffect = Instantiate(moneyEffectPrefab, Vector3.zero, Quaternion.identity, fxContainer);
            moneyFXPool.Add(moneyEffect);
            return moneyEffect;
        }

        private TextEffect CreateDamageFX()
        {
            var damageEffect = Instantiate(damageEffectPrefab, Vector3.zero, Quaternion.identity, fxContainer);
            damageFXPool.Add(damageEffect);
            return damageEffect;
        }

        private TextEffect CreateCriticalFX()
        {
            var criticalEffect = Instantiate(criticalEffectPrefab, Vector3.zero, Quaternion.identity, fxContainer);
            criticalFXPool.Add(criticalEffect);
            return criticalEffect;
        }

        private TextEffect CreateHealFX()
        {
            var healEffect = Instantiate(healEffectPrefab, Vector3.zero, Quaternion.identity, fxContainer);
            healFXPool.Add(healEffect);
            return healEffect;
        }

        public TextEffect GetMoneyFX()
        {
            // Linear scan: with 5 money effects where the first two are playing, index 2 is
            // returned; if all 5 are playing, a sixth is created and appended.
            for (var i = 0; i < moneyFXPool.Count; i++)
            {
                if (!moneyFXPool[i].IsActive)
                    return moneyFXPool[i];
            }

            return CreateMoneyFX();
        }

        public TextEffect GetDamageFX()
        {
            for (var i = 0; i < damageFXPool.Count; i++)
            {
                if (!damageFXPool[i].IsActive)
                    return damageFXPool[i];
            }
            
            return CreateDamageFX();
        }

        public TextEffect GetCriticalFX()
        {
            for (var i = 0; i < criticalFXPool.Count; i++)
            {
                if (!criticalFXPool[i].IsActive)
                    return criticalFXPool[i];
            }
            
            return CreateCriticalFX();
        }

        public TextEffect GetHealFX()
        {
            for (var i = 0; i < healFXPool.Count; i++)
            {
                if (!healFXPool[i].IsActive)
                    return healFXPool[i];
            }

            return CreateHealFX();
        }

        public void ActivateHolyStrike(System.Action callback)
        {
            holyStrike.Show(callback);
        }

        public void Reset()
        {
            holyStrike.Reset();
        }
    }
}
