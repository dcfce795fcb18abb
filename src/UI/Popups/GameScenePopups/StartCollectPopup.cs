/*
 * Shows a coin amount in formatted form and, when OnPressYes runs, credits that same amount to the
 * player's coins.
 */
using CoreScripts.PlayerData;
using Game;
using Game.Enums;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Shows the coins collected while away; taking them (PressYes) adds them.
    /// </summary>
    public class StartCollectPopup : ScaleGrowingPopup
    {
        [SerializeField] private Text coinsText;

        /// <summary>
        /// Raw amount to credit, since the text holds only its formatted form; zero before
        /// SetCoins.
        /// </summary>
        private double coins;

        public void SetCoins(double value)
        {
            coins = value;
            coinsText.text = GameHelper.FormatBigNumeric(value);
        }

        protected override void OnPressYes()
        {
            PlayerData.DataResources.AddMoney(coins, TypeMoney.Coin);
        }
    }
}
