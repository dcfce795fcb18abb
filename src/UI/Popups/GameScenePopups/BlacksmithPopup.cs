using System;
using CoreScripts.PlayerData;
using Game;
using Game.Units;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// The gift chest: when it is ready the take button gives a new sword; until then the popup
    /// shows the time left and the button does nothing.
    /// </summary>
    public class BlacksmithPopup : ScaleGrowingPopup
    {
        [SerializeField] private Text timer;
        [SerializeField] private Button takeButton;
        [SerializeField] private DataBaseOfUnits swordSprites;
        [SerializeField] private Image newSword;

        public void Initialize()
        {
            takeButton.onClick.AddListener(TakeSword);
            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            double timeLeft = PlayerData.DataResources.GetTimeTillNextGiftChest();

            timer.text = GameHelper.GetTimeStringLikeTimer(timeLeft);
            takeButton.interactable = timeLeft <= 0;
        }

        /// <summary>
        /// The sword level follows the location, as the loot chest's does.
        /// </summary>
        private void TakeSword()
        {
            if (PlayerData.DataResources.GetTimeTillNextGiftChest() > 0) return;

            int level = ((int) PlayerData.DataBattle.GetIdActualLocation + 1) / 3;
            var sword = PlayerData.DataInventory.AddRandomSwordToInventory(Math.Max(1, UnityEngine.Random.Range(level - 1, level + 1)));
            PlayerData.DataResources.OpenGiftChest();

            newSword.sprite = swordSprites.GetUnit(sword.SpriteID);
            Refresh();
        }
    }
}
