/*
 * Puts the player's new level into the text of a popup that grows in scale.
 */
using CoreScripts.PlayerData.WrappersOfSaveModels.PlayerDatas.Other;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.Core
{
    /// <summary>
    /// Shows the player's new level.
    /// </summary>
    public class PlayerLevelUpPopup : ScaleGrowingPopup
    {
        [SerializeField] private Text level;

        public void SetLevel(int playerLevel, PlayerLevelUpData levelUpData)
        {
            level.text = $"{playerLevel}";
        }
    }
}
