/*
 * Enemy view. Init binds enemy data and picks a sprite by level, RefreshHud mirrors the health
 * values, and tweens flash the sprite on hits or fade it on death. Clicks are forwarded to a
 * single callback set by the owner.
 */
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using CoreScripts.BaseScripts;

namespace Game.Units
{
    public class UnitEnemy : Unit, IPointerClickHandler
    {
        [SerializeField] private GameObject bossText = null;
        [SerializeField] private SpriteRenderer skin = null;
        [SerializeField] private UnitHealthHud healthHud = null;
        [SerializeField] private DataBaseOfUnits databaseOfEnemies;

        private EnemyGameUnitData enemyData = null;

        private Action onClick = null;

        public Sprite GetSkin()
        {
            return skin.sprite;
        }

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Enemy;

        public override GameUnitData GetGameUnitData => enemyData;

        public override void Init(GameUnitData data)
        {
            enemyData = data as EnemyGameUnitData;

            // Level indexes the enemy sprite list, and levels past its end reuse the last sprite.
            skin.sprite = databaseOfEnemies.GetUnit(enemyData.GetLevel);
        }

        public void RefreshHud()
        {
            healthHud.SetFillAmmount(enemyData.Health, enemyData.TargetHealth);
        }

        public override void ClearUnit()
        {
            enemyData = null;
        }

        public void Hit()
        {
            // Color.red/2 halves alpha too, so alpha is reset to 1 for an opaque dark red, held
            // over 0.15 s there and 0.15 s back to white.
            skin.DOColor((Color.red/2f).SetAlpha(1f), 0.15f)
                .OnComplete(() => skin.DOColor(Color.white, 0.15f));
        }

        public void StartDieProcess()
        {
            // Stops any hit flash so its return-to-white tween cannot override the fade.
            skin.DOKill();

            healthHud.SetActive(false);

            skin.DOColor(Color.black.SetAlpha(0.0f), 0.3f);
        }

        public void Resurrection()
        {
            skin.DOKill();

            healthHud.SetActive(true);

            skin.color = Color.white;
        }

        public void SetClickCallback(Action callback)
        {
            onClick = callback;
        }

        /// <summary>
        /// Unity calls this only when an EventSystem and a raycaster reach this object.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke();
        }
    }
}
