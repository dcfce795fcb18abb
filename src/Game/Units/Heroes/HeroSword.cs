/*
 * Shows the currently equipped sword on a hero and keeps it current through the inventory's change
 * event.
 */
using CoreScripts.PlayerData;
using UnityEngine;

namespace Game.Units.Heroes
{
    public class HeroSword : MonoBehaviour
    {
        [SerializeField] private DataBaseOfUnits weaponDB = null;

        [SerializeField] private SpriteRenderer sword = null;
        [SerializeField] private SpriteRenderer fx = null;

        public void Init()
        {
            // A pooled hero is initialised again and again, so it keeps a single subscription.
            PlayerData.DataInventory.OnCurrentSwordChanged -= RefreshSword;
            PlayerData.DataInventory.OnCurrentSwordChanged += RefreshSword;
            RefreshSword();
        }

        private void RefreshSword()
        {
            int spriteId = PlayerData.DataInventory.GetCurrentEquippedSword().SpriteID;

            // The sword's sprite id goes through DataBaseOfUnits, so ids past the end show the
            // last sprite.
            sword.sprite = weaponDB.GetUnit(spriteId);
        }

        public void SetVisible(bool value)
        {
            // The effect object follows the blade's visibility.
            sword.gameObject.SetActive(value);
            fx.gameObject.SetActive(value);
        }

    }
}
