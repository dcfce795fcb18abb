/*
 * Initialises the game scene UI and then the popup controller, and gives callers access to both
 * after Init.
 */
using UI.GameUI;
using UI.Popups.Controllers;
using UnityEngine;

namespace UI
{
    public class GameSceneUIController : MonoBehaviour
    {
        [SerializeField]
        private GameSceneUIManager gameSceneUI;

        [SerializeField]
        private GameScenePopupController gameScenePopupController;

        public void Init()
        {
            gameSceneUI.Init();
            gameScenePopupController.Init();
        }

        public GameScenePopupController GetPopupController
        {
            get => gameScenePopupController;
        }

        public GameSceneUIManager GetGameSceneUI
        {
            get => gameSceneUI;
        }
    }
}
