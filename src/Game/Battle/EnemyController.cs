/*
 * Manages the single enemy unit on screen and its health. Health is read through the unit's game
 * data, while Heal and SelfHeal write to PlayerData.DataBattle.EnemyData. Init reuses saved enemy
 * data if the enemy is still alive and generates new data otherwise. It then spawns the unit from
 * the pool and heals it to full. _isReady is false while enemies are swapped, and during that time
 * SetDamage, SelfHeal and GetForceOfDamage do nothing. A swap has two steps: a Start method moves
 * the old unit away and clears the data afterwards, and a Finish method creates the next enemy and
 * sets readiness.
 */
using System;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using Game.Units;
using JetBrains.Annotations;
using UnityEngine;

namespace Game.Battle
{
    public class EnemyController : MonoBehaviour, IBattleSide
    {
        [SerializeField] private Transform                                  enemyPosition;
        protected                  Func<TypeGameUnit, Transform, Unit>      GetUnitFromPool;
        protected                  Action                                   onEnemyClicked;
        private                    UnitEnemy                                _enemy;
        private                    bool                                     _isReady;
        /// <summary>
        /// The enemy's position and scale, recorded on the first hit; Vector3.zero means not yet
        /// recorded. They are restored before every shake so repeated shakes do not drift.
        /// </summary>
        private                    Vector3                                  initialScale;
        private                    Vector3                                  initialPosition;

        public UnitEnemy GetEnemy()
        {
            return _enemy;
        }
        
        public void Init([NotNull] Func<TypeGameUnit, Transform, Unit> getUnitFromPool)
        {
            GetUnitFromPool = getUnitFromPool;
            
            CheckExistOfEnemy();
            CreateEnemy();
            // The percent argument is a fraction of TargetHealth, so 1 means a full top-up. For
            // example, with TargetHealth 500 and health 200, the sum 700 is clamped to 500.
            Heal(1);
            _isReady = true;
        }

        public void SetOnEnemyClickedCallback(Action callback)
        {
            onEnemyClicked = callback;
        }
        
        private void CheckExistOfEnemy()
        {
            // Saved enemy data is reused unless it is missing or its health is 0 or less.
            if (PlayerData.DataBattle.EnemyData == null || PlayerData.DataBattle.EnemyData.Health <= 0)
            {
                PlayerData.DataBattle.GenerateNewEnemyData();
            }
        }

        private void CreateEnemy()
        {
            _enemy                  = (UnitEnemy) GetUnitFromPool(TypeGameUnit.Enemy, enemyPosition);
            _enemy.Init(PlayerData.DataBattle.EnemyData);
            _enemy.SetClickCallback(onEnemyClicked);
            // Each created enemy is scaled by 1.2 relative to the scale of the unit returned by
            // the pool.
            _enemy.transform.localScale *= 1.2f;
            _enemy.RefreshHud();
        }

        public Sprite GetSkin()
        {
            return _enemy.GetSkin();
        }

        public Vector3 GetEnemyPosition()
        {
            return enemyPosition.position;
        }

        public double GetForceOfDamage
        {
            get
            {
                // Returns 0 while the controller is not ready or the enemy is dead.
                if (_isReady == false)
                {
                    return 0;
                }

                var enemyUnitData = (EnemyGameUnitData) _enemy.GetGameUnitData;
                if (enemyUnitData.Health <= 0)
                {
                    return 0;
                }

                return enemyUnitData.Damage;
            }
        }

        public double GetHealth
        {
            get
            {
                var enemyUnitData = (EnemyGameUnitData) _enemy.GetGameUnitData;
                return enemyUnitData.Health;
            }
        }

        public void Heal(float percent)
        {
            double enemyHealth = PlayerData.DataBattle.EnemyData.TargetHealth;
            //give heal
            PlayerData.DataBattle.EnemyData.Health += enemyHealth * percent;
            //normalize heal
            if (PlayerData.DataBattle.EnemyData.Health > enemyHealth)
            {
                PlayerData.DataBattle.EnemyData.Health = enemyHealth;
            }

            _enemy.RefreshHud();
        }

        public double SelfHeal()
        {
            if (_isReady == false || _enemy == null) return 0;
            // heal = HealPerTurn × fixedDeltaTime × 0.7. For example, 10 × 0.02 × 0.7 = 0.14 per
            // step. The computed amount is returned even when clamping to TargetHealth adds less.
            var heal = PlayerData.DataBattle.EnemyData.HealPerTurn * Time.fixedDeltaTime * 0.7f;
            PlayerData.DataBattle.EnemyData.Health = Math.Min(PlayerData.DataBattle.EnemyData.Health + heal,
                PlayerData.DataBattle.EnemyData.TargetHealth);
            _enemy.RefreshHud();
            return heal;
        }

        public void SetDamage(double damage)
        {
            if (_isReady == false)
            {
                return;
            }

            var enemyUnitData = (EnemyGameUnitData) _enemy.GetGameUnitData;
            // A dead enemy ignores further damage, and overkill is clamped so health never goes
            // below 0.
            if (enemyUnitData.Health <= 0)
            {
                return;
            }

            enemyUnitData.Health -= damage;
            if (enemyUnitData.Health <= 0)
            {
                enemyUnitData.Health = 0;
                _enemy.RefreshHud();
            }
            else
            {
                _enemy.RefreshHud();
            }

            if (initialScale == Vector3.zero)
            {
                initialPosition = _enemy.transform.position;
                initialScale    = _enemy.transform.localScale;
            }

            // Cancels running tweens and restores the recorded transform, so a new shake always
            // starts from the rest pose.
            _enemy.transform.DOKill();
            _enemy.transform.localScale = initialScale;
            _enemy.transform.position = initialPosition;
            _enemy.transform
                .DOShakePosition(0.3f, Vector3.right * 2f, 10, 0, false, true);

            _enemy.transform
                .DOShakeScale(0.3f, 0.06f, 10, 90f);
            _enemy.Hit();
        }

        public bool IsReadyToBattle => _isReady;

        public void StartChangeToNextEnemyAtTheLocation()
        {
            // Readiness is turned off first so Turn and self-heal stop acting. EnemyData is
            // cleared only after the one-second exit move finishes.
            _isReady = false;
            _enemy.StartDieProcess();
            var sequence = DOTween.Sequence();
            sequence.Append(_enemy.transform.DOLocalMove(Vector3.right * 20f, 1f));
            sequence.OnComplete(() =>
            {
                PlayerData.DataBattle.EnemyData = null;
                _enemy.ClearUnit();
              _enemy.gameObject.SetActive(false);
            });

        }


        public void FinishChangeToNextEnemyAtTheLocation()
        {
            PlayerData.DataBattle.GenerateNewEnemyData();
            CreateEnemy();
            // Places the new unit at the local origin of enemyPosition.
            _enemy.transform.localPosition = Vector3.zero;
            _enemy.Resurrection();
            Heal(1);
            _isReady = true;
        }

        /// <summary>
        /// This variant moves the enemy 50 units, then goes straight to
        /// FinishChangeToNextEnemyAtTheLocation. That step generates new enemy data; it does not
        /// call StartLocationAgain.
        /// </summary>
        public void StartChangeToFirstEnemyAtTheLocation()
        {
            _isReady = false;
            var sequence = DOTween.Sequence();
            sequence.Append(_enemy.transform.DOLocalMove(Vector3.right * 50f, 1f));
            sequence.OnComplete(() =>
            {
                PlayerData.DataBattle.EnemyData = null;
                _enemy.ClearUnit();
               _enemy.gameObject.SetActive(false);
                FinishChangeToNextEnemyAtTheLocation();
            });
        }

        /// <summary>
        /// callBack runs before the move back to the origin. Readiness becomes true only after that
        /// one-second move finishes, unlike the Next variant, which sets it at once.
        /// </summary>
        public void FinishChangeToFirstEnemyAtTheLocation(Action callBack)
        {
            PlayerData.DataBattle.StartLocationAgain();
            CreateEnemy();
            _enemy.Resurrection();
            Heal(1);
            callBack?.Invoke();
            var sequence = DOTween.Sequence();
            sequence.Append(_enemy.transform.DOLocalMove(Vector3.zero, 1f));
            sequence.OnComplete(() => { _isReady = true; });
        }
    }
}
