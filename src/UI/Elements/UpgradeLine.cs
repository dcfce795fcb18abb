using Game;
using Game.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// One upgrade of the upgrades popup: name, level, value, price and buy button.
    /// </summary>
    public class UpgradeLine : MonoBehaviour
    {
        [SerializeField] private Text upgradeName;
        [SerializeField] private Text level;
        [SerializeField] private Text value;
        [SerializeField] private Text price;
        [SerializeField] private Button buyButton;

        public Button GetBuyButton => buyButton;

        public void Set(TypeUpgrade type, int upgradeLevel, double upgradeValue, double upgradePrice)
        {
            upgradeName.text = type.ToString();
            level.text = $"{upgradeLevel}";
            // HolyStrike's value is its cooldown in seconds; the others are multipliers.
            value.text = type == TypeUpgrade.HolyStrike ? GameHelper.GetTimeStringMinutesSeconds(upgradeValue, false) : $"x{upgradeValue:0.##}";
            price.text = GameHelper.FormatBigNumeric(upgradePrice);
        }
    }
}
