using UnityEngine;

namespace UI.GameUI
{
    /// <summary>
    /// Initialises the main buttons and then the player info bar.
    /// </summary>
    public class GameSceneUIManager : MonoBehaviour
    {
        [SerializeField]
        private PlayerInfoBar playerInfoBar;
        [SerializeField]
        private MainGameButtons mainGameButtons;

        public void Init()
        {
            mainGameButtons.Init();
            playerInfoBar.Init();
        }
    }
}
