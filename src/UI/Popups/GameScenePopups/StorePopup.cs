/*
 * Builds one store row per hero of the collection, in the collection's order, and keeps that list
 * so items[i] and heroes[i] stay paired. A purchase needs a free tavern cell and enough coins,
 * then places the hero, counts the purchase and raises its TimesPurchased; afterwards every row's
 * price is read again from Balance.
 */
using System.Collections.Generic;
using CoreScripts;
using CoreScripts.PlayerData;
using CoreScripts.PlayerData.SaveModels.PlayerDatas.Other;
using Game.Enums;
using Game.Units;
using UI.Elements;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Lists the heroes of the collection with their prices; a buy button buys that hero for coins
    /// into the first free tavern cell.
    /// </summary>
    public class StorePopup : FallingPopup
    {
        [SerializeField] private DataBaseOfUnits heroFaces;
        [SerializeField] private StoreItem itemPrefab;
        [SerializeField] private Transform content;

        private readonly List<StoreItem> items = new List<StoreItem>();
        private List<CreatureCollectionItem> heroes;

        public void InitializeStoreContent()
        {
            heroes = PlayerData.DataProgress.CreatureCollection.GetCreatureCollectionItems;

            foreach (var hero in heroes)
            {
                var item = Instantiate(itemPrefab, content);
                item.SetHero(heroFaces.GetUnit(hero.IdCreature), hero.IdCreature);
                // The lambda captures the foreach variable, which C# makes fresh on each pass, so
                // each button buys its own hero.
                item.GetBuyButton.GetButton.onClick.AddListener(() => Buy(hero));
                items.Add(item);
            }

            RefreshPrices();
        }

        public StoreItem GetFirstStoreItem() => items[0];

        /// <summary>
        /// Does nothing without a free cell or enough coins.
        /// </summary>
        private void Buy(CreatureCollectionItem hero)
        {
            // The free cell is checked before RemoveMoney, so coins are not taken when there is
            // nowhere to put the hero.
            if (!PlayerData.DataResources.HasEmptyPlacesAtTheTaver()) return;
            if (!PlayerData.DataResources.RemoveMoney(Balance.GetPriceHero(hero.IdCreature), TypeMoney.Coin)) return;

            PlayerData.DataResources.AddNewHeroToTavern(hero.IdCreature);
            PlayerData.DataStatistic.NumberOfStoreCoinPurchases++;
            hero.TimesPurchased++;

            RefreshPrices();
        }

        private void RefreshPrices()
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetPrice(Balance.GetPriceHero(heroes[i].IdCreature));
            }
        }
    }
}
