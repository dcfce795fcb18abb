/*
 * Keeps the top bar's coin total and coins-per-second readouts current. One handler serves both
 * the add and remove money events and routes by money type. Diamonds go to an empty method, so
 * only coin changes update the display. The coins-per-second block stays hidden until the first
 * sending to battle is complete, then appears once with a pulse and its handler unsubscribes.
 */
using Game;
using Game.Enums;
using System;
using UnityEngine;
using CoreScripts.PlayerData;

namespace UI.GameUI
{
    public class PlayerInfoBar : MonoBehaviour
    {
        [SerializeField] private InfoBlock coins;
        [SerializeField] private InfoBlock coinsPerSecond;

        private UsersPathElement cpsUsersPath;

        public void Init()
        {
            // The amount is ignored because the handler reads the current totals, which is why
            // Init can call it with 0.
            Action<double, TypeMoney> refreshCountMoneyHandler = (value, typeMoney) =>
            {
                if (typeMoney == TypeMoney.Coin) RefreshCoins();
                else if (typeMoney == TypeMoney.Diamond) RefreshDiamond();
            };

            PlayerData.DataResources.AddMoneyEvent += refreshCountMoneyHandler;
            PlayerData.DataResources.RemoveMoneyEvent += refreshCountMoneyHandler;
            PlayerData.DataResources.CoinsPerSecond.CoinsPerSecondChangedEvent += RefreshCoinPerSecond;

            // Fills both readouts before any money event arrives.
            refreshCountMoneyHandler(0, TypeMoney.Coin);
            refreshCountMoneyHandler(0, TypeMoney.Diamond);
            RefreshCoinPerSecond();

            // coinsPerSecond must carry a UsersPathElement.
            cpsUsersPath = coinsPerSecond.GetComponent<UsersPathElement>();
            if (!PlayerData.DataProgress.UsersPathData.IsFirstSendingToBattleComplite)
            {
                PlayerData.DataProgress.UsersPathData.UserPathStateChangedEvent += CheckVisibleCoinsPerSecond;
                cpsUsersPath.Hide();
            }
            else
                cpsUsersPath.Show();
        }

        /// <summary>
        /// Runs on every user path state change until the flag is set.
        /// </summary>
        private void CheckVisibleCoinsPerSecond()
        {
            if (!PlayerData.DataProgress.UsersPathData.IsFirstSendingToBattleComplite) return;
            PlayerData.DataProgress.UsersPathData.UserPathStateChangedEvent -= CheckVisibleCoinsPerSecond;

            cpsUsersPath.ShowAsNew();
        }

        private void RefreshCoins() => coins.SetData(GameHelper.FormatBigNumeric(PlayerData.DataResources.Coins, true));

        /// <summary>
        /// The cast converts the CoinsPerSecond value into the double that FormatBigNumeric takes.
        /// </summary>
        private void RefreshCoinPerSecond() => coinsPerSecond.SetData(GameHelper.FormatBigNumeric((double)PlayerData.DataResources.CoinsPerSecond, true));

        private void RefreshDiamond() { }
    }
}
