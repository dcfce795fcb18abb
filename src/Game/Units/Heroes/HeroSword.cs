using CoreScripts.PlayerData;
using UnityEngine;

namespace Game.Units.Heroes
{
    /// <summary>
    /// Shows the currently equipped sword and follows inventory changes.
    /// </summary>
    public class HeroSword : MonoBehaviour
    {
        [SerializeField] private DataBaseOfUnits weaponDB = null;

        [SerializeField] private SpriteRenderer sword = null;
        [SerializeField] private SpriteRenderer fx = null;

        public void Init()
        {
            // Each call adds one more subscription, so repeated Init calls refresh the sprite
            // several times per change.
            PlayerData.DataInventory.OnCurrentSwordChanged += RefreshSword;
            RefreshSword();
        }

        private void RefreshSword()
        {
            int spriteId = PlayerData.DataInventory.GetCurrentEquippedSword().SpriteID;

            // Sprite ids past the end of the weapon table show the last weapon.
            sword.sprite = weaponDB.GetUnit(spriteId);
        }

        public void SetVisible(bool value)
        {
            sword.gameObject.SetActive(value);
            fx.gameObject.SetActive(value);
        }

    }
}
