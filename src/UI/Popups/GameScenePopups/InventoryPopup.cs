/*
 * Builds one row per inventory sword when InitializeStoreContent runs, keeping rows and sword ids
 * in two lists paired by index. Each equip button carries its sword's unique id, so equipping goes
 * by id rather than by position, and every equip repaints all markers against the currently
 * equipped id.
 */
using System.Collections.Generic;
using CoreScripts.PlayerData;
using Game.Units;
using UI.Elements;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Lists the swords of the inventory; an equip button equips that sword.
    /// </summary>
    public class InventoryPopup : FallingPopup
    {
        [SerializeField] private DataBaseOfUnits swordSprites;
        [SerializeField] private InventoryItem itemPrefab;
        [SerializeField] private Transform content;

        private readonly List<InventoryItem> items = new List<InventoryItem>();
        private readonly List<uint> swordIds = new List<uint>();

        public void InitializeStoreContent()
        {
            for (int i = 0; i < PlayerData.DataInventory.GetInventoryLength(); i++)
            {
                var sword = PlayerData.DataInventory.GetInventoryItem(i);
                var item = Instantiate(itemPrefab, content);
                // The id is held in a local made fresh each pass, so each button's lambda keeps
                // its own sword's id rather than a shared loop counter.
                uint id = sword.GetUniqueID();

                item.SetSword(sword, swordSprites.GetUnit(sword.SpriteID));
                item.GetEquipButton().onClick.AddListener(() => Equip(id));
                items.Add(item);
                swordIds.Add(id);
            }

            RefreshEquipped();
        }

        /// <summary>
        /// Throws if the inventory held fewer than two swords when the rows were built.
        /// </summary>
        public InventoryItem GetSecondItem() => items[1];

        private void Equip(uint id)
        {
            PlayerData.DataInventory.EquipSword(id);
            RefreshEquipped();
        }

        private void RefreshEquipped()
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetEquipped(swordIds[i] == PlayerData.DataInventory.GetCurrentEquippedSwordID());
            }
        }
    }
}
