/*
 * Displays a ready-made string in its Text component; callers such as BattleInfoBar build the
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoreScripts.PlayerData;
using Game;
using UI.Popups.Core;

namespace UI.GameUI
{
    public class InfoBlock : MonoBehaviour
    {
        [SerializeField]
        protected Text ValueText;

        public void SetData(string value)
        {
            ValueText.text = value;
        }
    }
}
