using UnityEngine;

namespace UI.GameUI
{
    /// <summary>
    /// Initialises the main buttons, then the player info bar and the battle info bar.
    /// </summary>
    public class GameSceneUIManager : MonoBehaviour
    {
        [SerializeField]
        private PlayerInfoBar playerInfoBar;
        [SerializeField]
        private MainGameButtons mainGameButtons;
        [SerializeField]
        private BattleInfoBar battleInfoBar;

        public void Init()
        {
            mainGameButtons.Init();
            playerInfoBar.Init();
            battleInfoBar.Init();
        }
    }
}
