/*
 * Fills the popup with a defeated enemy's picture and level number, both taken from the same
 * index.
 */
using Game.Units;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Shows the face and level of the defeated enemy.
    /// </summary>
    public class EnemyDefeatPopup : ScaleGrowingPopup
    {
        [SerializeField] private DataBaseOfUnits enemyFaces;
        [SerializeField] private Image face;
        [SerializeField] private Text level;

        public void SetEnemy(int enemyLevel)
        {
            face.sprite = enemyFaces.GetUnit(enemyLevel);
            // The index counts from zero while the label counts from one, so level 0 shows "1".
            level.text = $"{enemyLevel + 1}";
        }
    }
}
