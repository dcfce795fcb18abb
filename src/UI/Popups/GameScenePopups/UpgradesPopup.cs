/*
 * Builds one UpgradeLine per TypeUpgrade value, in enum order, and keeps each in a dictionary by
 * type. Buying reads the current level, pays that level's price in coins, raises the level through
 * BuyUpgrade, then refreshes only that line from the new level.
 */
using System;
using System.Collections.Generic;
using CoreScripts;
using CoreScripts.PlayerData;
using Game.Enums;
using UI.Elements;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// A line per upgrade with its level, value and price; buying one raises its level for coins.
    /// </summary>
    public class UpgradesPopup : FallingPopup
    {
        [SerializeField] private UpgradeLine linePrefab;
        [SerializeField] private Transform content;

        private readonly Dictionary<TypeUpgrade, UpgradeLine> lines = new Dictionary<TypeUpgrade, UpgradeLine>();

        public void Initialize()
        {
            foreach (TypeUpgrade type in Enum.GetValues(typeof(TypeUpgrade)))
            {
                var line = Instantiate(linePrefab, content);
                // type is the foreach variable, fresh on each pass, so each button buys its own
                // upgrade.
                line.GetBuyButton.onClick.AddListener(() => Buy(type));
                lines.Add(type, line);
                // The line must be in the dictionary before Refresh, which looks it up by type.
                Refresh(type);
            }
        }

        /// <summary>
        /// Does nothing without enough coins.
        /// </summary>
        private void Buy(TypeUpgrade type)
        {
            int level = PlayerData.DataResources.GetUpgradeLevel(type);
            if (!PlayerData.DataResources.RemoveMoney(Balance.GetUpgradePrice(type, level), TypeMoney.Coin)) return;

            PlayerData.DataResources.BuyUpgrade(type);
            Refresh(type);
        }

        private void Refresh(TypeUpgrade type)
        {
            int level = PlayerData.DataResources.GetUpgradeLevel(type);
            lines[type].Set(type, level, Balance.GetUpgradeValue(type, level), Balance.GetUpgradePrice(type, level));
        }
    }
}
