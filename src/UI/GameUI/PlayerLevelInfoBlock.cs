/*
 * An InfoBlock that also shows the player's level and a merge progress bar; SetMerges sets the
 * bar's fill, from 0 to 1, and writes the label into the inherited ValueText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.GameUI
{
    public class PlayerLevelInfoBlock : InfoBlock
    {
        [SerializeField] private Text playerLevelValueText;
        [SerializeField] private Image progressImage;

        public void SetLevel(int playerLevel) => playerLevelValueText.text = playerLevel.ToString();

        public void SetMerges(float fillAmount, string progressValueText)
        {
            progressImage.fillAmount = fillAmount;
            ValueText.text = progressValueText;
        }
    }
}
