/*
 * Fills one inventory row from a SwordData and the sprite the caller picks; InventoryPopup wires
 * the equip button and toggles the marker.
 */
using CoreScripts.PlayerData.SaveModels.GameItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// One sword of the inventory popup: its sprite and stats, an equipped marker and an equip
    /// button.
    /// </summary>
    public class InventoryItem : MonoBehaviour
    {
        [SerializeField] private Image swordImage;
        [SerializeField] private Text swordName;
        [SerializeField] private Text damage;
        [SerializeField] private Text criticalChance;
        [SerializeField] private Text effect;
        [SerializeField] private GameObject equippedMarker;
        [SerializeField] private Button equipButton;

        public Button GetEquipButton() => equipButton;

        public void SetSword(SwordData sword, Sprite sprite)
        {
            swordImage.sprite = sprite;
            swordName.text = sword.Name;
            // The modifier shows with up to two decimals and no trailing zeros: 1.5 gives x1.5, 2
            // gives x2.
            damage.text = $"x{sword.DamageModifier:0.##}";
            // CriticalChance is a fraction: 0.25 shows as 25%, rounded to a whole percent.
            criticalChance.text = $"{sword.CriticalChance * 100:0}%";
            effect.text = sword.AdditionalEffect;
        }

        public void SetEquipped(bool equipped) => equippedMarker.SetActive(equipped);
    }
}
