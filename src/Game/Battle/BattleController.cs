/*
 * Runs the automatic battle between the party and the current enemy. Init passes the unit-pool
 * factory to both sides and starts the Turn coroutine. In each cycle, every occupied party slot
 * hits the enemy and earns coins, and the cycle then shows how much the enemy healed meanwhile;
 * FixedUpdate adds up that self-heal. Player taps and the holy strike deal extra damage. Every
 * path that lowers health calls CheckEnemyHealth. On a kill it saves, stops coroutines and plays
 * the loot chest and party animations. It then moves to the next location and resumes through
 * ContinueBattle. Both sides are cast to their concrete controller types wherever their extra
 * members are used.
 */
using System;
using System.Collections;
using CoreScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Battle.FX;
using Game.Enums;
using Game.Tower;
using Game.Units;
using JetBrains.Annotations;
using Tools;
using UnityEngine;

namespace Game.Battle
{
    public class BattleController : MonoBehaviour
    {
        public event Action PlayerTapEvent;
        public event Action EnemyDefeatEvent;

        [SerializeField] private TowerController towerController;
        [SerializeField] private IBattleSide partyController;
        [SerializeField] private IBattleSide enemyController;

        [SerializeField] private RendererGroup loseText;
        [SerializeField] private RendererGroup winText;

        [SerializeField] private LootChest lootChest;
        [SerializeField] private BattleFXPool fxPool;

        /// <summary>
        /// Kept so StartBattle can initialise the enemy side again with the same pool.
        /// </summary>
        private Func<TypeGameUnit, Transform, Unit> getUnitFromPool;
        /// <summary>
        /// Sum of the enemy's self-heal added in FixedUpdate since the last Turn cycle displayed
        /// it. Turn shows the sum and sets it back to 0.
        /// </summary>
        private double                              LastBossHeal;

        /// <summary>
        /// True while the holy strike effect plays, so TapEnemy ignores taps until the effect
        /// callback applies the damage.
        /// </summary>
        private bool holyStrikeInProgress = false;

        public void Init([NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool)
        {
            this.getUnitFromPool = getUnitFromPool;
            // The serialized references are replaced at runtime by the first PartyController and
            // EnemyController found on this object or its children.
            partyController      = GetComponentInChildren<PartyController>();
            enemyController      = GetComponentInChildren<EnemyController>();

            partyController.Init(getUnitFromPool);
            StartBattle();
            towerController.Initialize();
        }

        public void StartBattle()
        {
            ((EnemyController) enemyController).SetOnEnemyClickedCallback(TapEnemy);
            enemyController.Init(getUnitFromPool);
            StartCoroutine(Turn());
        }

        public void ContinueBattle()
        {
            
            // The first-boss flag is set only on the first call that finds it unset.
            if (!PlayerData.DataProgress.UsersPathData.IsTheFirstBossKilled)
            {
                PlayerData.DataProgress.UsersPathData.FirstBossIsKilled();
            }
            
            ((EnemyController) enemyController).FinishChangeToNextEnemyAtTheLocation();
            fxPool.Reset();
            StartCoroutine(Turn());
        }

        public PartyController GetPartyController => (PartyController) partyController;


        public void HolyStrike()
        {
            // These guards return early while there is no controller, no enemy unit or an enemy
            // already at 0 health. In those cases the holy strike is not used up.
            if (enemyController == null)
            {
                return;
            }

            if (((EnemyController) enemyController).GetEnemy() == null)
            {
                return;
            }

            if (enemyController.GetHealth <= 0) return;


            if (PlayerData.DataBattle.IsHolyStrikeAvailable())
            {
                // Stopping all coroutines stops Turn so no hits land during the effect. Turn is
                // not restarted here. The kill in the callback goes through CheckEnemyHealth and
                // ContinueBattle, which restarts it.
                StopAllCoroutines();
                holyStrikeInProgress = true;
                PlayerData.DataBattle.UseHolyStrike();

                fxPool.ActivateHolyStrike(() =>
                {
                    var center = ((EnemyController) enemyController).GetEnemyPosition();
                    fxPool.GetDamageFX().Show(center + new Vector3(-0.6f, 0.3f, 0f), "9999999999999999999999");
                    // Damage equal to the current health brings health to exactly 0, which
                    // CheckEnemyHealth treats as a defeat.
                    enemyController.SetDamage(enemyController.GetHealth);
                    holyStrikeInProgress = false;
                    CheckEnemyHealth();
                });
            }
        }

        private void TapEnemy()
        {
            if (holyStrikeInProgress || enemyController.GetHealth <= 0)
            {
                return;
            }

            // Tap damage is based on the highest hero Damage among the available party slots, with
            // at most 10 slots checked. For example, heroes with 40 and 100 and a PowerTap value
            // of 1.5 give 100 × 1.5 = 150.
            double maxForceOfDamage = 0;
            for (int i = 0; i < 10; i++)
            {
                if (i == PlayerData.DataBattle.GetNumberOfAvailablePartyPlaces) break;
                if (PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i) != null
                    && PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i).Damage > maxForceOfDamage)
                {
                    maxForceOfDamage = PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i).Damage;
                }
            }

            int powerTapLevel = PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.PowerTap);
            double damage = maxForceOfDamage * Balance.GetUpgradeValue(TypeUpgrade.PowerTap, powerTapLevel);
            var    center = ((EnemyController) enemyController).GetEnemyPosition();
            fxPool.GetDamageFX()
                .Show(center + new Vector3(-0.6f, 0.3f, 0f), GameHelper.FormatBigNumeric(damage, true));
            enemyController.SetDamage(damage);
            
            int greddLevel = PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.Greed);
            // Coins are damage × 0.05 × the Greed value. For example, 150 damage with a Greed
            // value of 2 gives 15 coins.
            var money = damage * 0.05 * Balance.GetUpgradeValue(TypeUpgrade.Greed, greddLevel);
            fxPool.GetMoneyFX()
                .Show(center + new Vector3(-0.4f, 1f, 0f), GameHelper.FormatBigNumeric(money, true));
            PlayerData.DataResources.AddMoney(money, TypeMoney.Coin, true);
            
            PlayerTapEvent?.Invoke();
            // A tap can finish the enemy, so health is checked after each one.
            CheckEnemyHealth();
        }

        private IEnumerator Turn()
        {
            // One WaitForSeconds object is created once and reused for every half-second pause.
            var halfSecond = new WaitForSeconds(0.5f);

            while (true)
            {
                // Polls every 0.1 s until both sides are ready. The enemy side is not ready while
                // enemies are being swapped.
                yield return new WaitForSeconds(0.1f);
                if (partyController.IsReadyToBattle == false)
                {
                    continue;
                }

                if (enemyController.IsReadyToBattle == false)
                {
                    continue;
                }

                // Slots attack in order, and each slot up to the available count adds a 0.5 s
                // pause, empty slots included.
                for (var i = 0; i < 10; i++)
                {
                    if (i == PlayerData.DataBattle.GetNumberOfAvailablePartyPlaces) break;
                    if (PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i) != null)
                    {
                        var sword      = PlayerData.DataInventory.GetCurrentEquippedSword();
                        // Hit damage is hero Damage × the sword's DamageModifier, and a roll below
                        // CriticalChance multiplies it by the CriticalDamage value. For example,
                        // 100 × 1.2 = 120, and a critical hit with a value of 3 gives 360.
                        var baseDamage = PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i).Damage * sword.DamageModifier;
                        bool isCritical = UnityEngine.Random.Range(0f, 1f) < sword.CriticalChance;
                        int criticalLevel = PlayerData.DataResources.GetUpgradeLevel(TypeUpgrade.CriticalDamage);
                        if(isCritical)
                            baseDamage *= Balance.GetUpgradeValue(TypeUpgrade.CriticalDamage, criticalLevel);
                        
                        // Damage of zero or less skips the hit, the reward and the effects, but
                        // health is still checked.
                        if (baseDamage > 0)
                        {
                            enemyController.SetDamage(baseDamage);

                            var uniqId = PlayerData.DataBattle.GetHeroGameUnitDataFromPartyPlace(i).GetUniqId;

                            var center = ((EnemyController) enemyController).GetEnemyPosition();
                            if (isCritical)
                            {
                                fxPool.GetCriticalFX()
                                    .Show(center + new Vector3(-0.6f, 0.5f, 0f), "CRITICAL");
                            }

                            fxPool.GetDamageFX()
                                .Show(center + new Vector3(-0.6f, 0.3f, 0f), GameHelper.FormatBigNumeric(baseDamage, true));


                            //reward for  hit
                            var reward = Balance.GetReward(PlayerData.DataBattle
                                .GetHeroGameUnitDataFromPartyPlace(i).GetLevel);
                            PlayerData.DataResources.AddMoney(reward, TypeMoney.Coin, true);

                            UnitHero unitHero = ((PartyController) partyController).GetHero(uniqId);
                            center = unitHero.transform.position;
                            unitHero.PlaySlash();
                            fxPool.GetMoneyFX()
                                .Show(center + new Vector3(-0.4f, 1f, 0f), GameHelper.FormatBigNumeric(reward, true));
                        }

                        // On a kill, CheckEnemyHealth calls StopAllCoroutines, so this coroutine
                        // does not resume after its next yield.
                        CheckEnemyHealth();
                    }

                    yield return halfSecond;
                }

                //heal 
                if (enemyController.GetHealth > 0f)
                {
                    double heal      = LastBossHeal;
                    var    bossCenter = ((EnemyController) enemyController).GetEnemyPosition();
                    fxPool.GetHealFX().Show(bossCenter + new Vector3(-0.8f, 1.5f, 0f),
                        GameHelper.FormatBigNumeric(heal, true));
                    LastBossHeal = 0;
                }

                yield return halfSecond;
            }
        }

        /// <summary>
        /// Self-heal runs every physics step while the enemy is ready and alive, and its amount is
        /// collected for Turn to display.
        /// </summary>
        private void FixedUpdate()
        {
            if (enemyController.IsReadyToBattle == false)
            {
                return;
            }

            //self heal
            if (enemyController.GetHealth > 0)
            {
                LastBossHeal += enemyController.SelfHeal();
            }
        }

        private void CheckEnemyHealth()
        {
            // Defeat sequence: save, raise the event, lock the party and start the enemy's exit
            // animation. When the loot chest finishes, the party leaves. One second later the
            // location advances. After another second the party enters, the battle continues and
            // the party is unlocked.
            if (enemyController.GetHealth <= 0)
            {
                PlayerData.Save(true);
                EnemyDefeatEvent?.Invoke();
                PlayerData.DataBattle.LockParty();
                ((EnemyController) enemyController).StartChangeToNextEnemyAtTheLocation();
                lootChest.Appear(() =>
                {
                    ((PartyController) partyController).AnimatePartyLeaving();
                    DOVirtual.DelayedCall(1, () =>
                    {
                        PlayerData.DataBattle.GoToNextLocation();
                        DOVirtual.DelayedCall(1, () =>
                        {
                            ((PartyController) partyController).AnimatePartyEntering();
                            ContinueBattle();
                            PlayerData.DataBattle.UnlockParty();
                        });
                    });
                });
                // The sequence above runs on callbacks and DOTween delayed calls, not on
                // coroutines, so stopping coroutines here does not cancel it.
                StopAllCoroutines();
            }
        }

        public void ShowWin()
        {
            AnimateEffect(winText);
        }

        public void ShowLose()
        {
            AnimateEffect(loseText);
        }

        /// <summary>
        /// Shows the group at its local origin, runs DoAlpha and moves it up one unit over one
        /// second. When the move completes, alpha is set back to 1 and the object is hidden, so the
        /// next call starts from the same state.
        /// </summary>
        public void AnimateEffect(RendererGroup group)
        {
            group.gameObject.SetActive(true);
            group.transform.localPosition = Vector3.zero;
            group.DoAlpha(0f, 1f);
            group.transform.DOLocalMove(Vector3.up, 1f).OnComplete(() =>
            {
                group.Alpha = 1f;
                group.gameObject.SetActive(false);
            });
        }
    }
}
