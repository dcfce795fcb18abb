/*
 * Boot-scene script that lowers rendering quality, starts analytics, and loads and initialises
 * player data in Awake, then loads the Game scene from Start.
 */
using CoreScripts.PlayerData;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Dordevel.IDChecker;

namespace InitScene
{
    public class InitSceneScript : MonoBehaviour
    {
        [SerializeField] private string amplitudeId = null;

        private void Awake()
        {
            QualitySettings.softVegetation = false;
            QualitySettings.pixelLightCount = 0;
            QualitySettings.realtimeReflectionProbes = false;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;

            Graphics.activeTier = GraphicsTier.Tier1;
            // Screen.sleepTimeout is measured in seconds.
            Screen.sleepTimeout = 50;

            InitAmplitude();

            // Saves are loaded before Init, and both run in Awake, so the data is ready before
            // Start begins loading the Game scene.
            PlayerData.LoadSaves();
            PlayerData.Init();
        }

        private void InitAmplitude()
        {
            // Turns off the analytics SDK's own log output.
            Amplitude.Instance.logging = false;
            string amplitudeToken = DordevelIDChecker.GetTokenByType(TokenType.Amplitude);
            // A token from DordevelIDChecker overrides the inspector id; the inspector id is used
            // only when no token is returned.
            amplitudeToken = string.IsNullOrEmpty(amplitudeToken) ? amplitudeId : amplitudeToken;
            Amplitude.Instance.init(amplitudeToken);
        }

        private void Start()
        {
            SceneManager.LoadSceneAsync("Game");
        }
    }
}
