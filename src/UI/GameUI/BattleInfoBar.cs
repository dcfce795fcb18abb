/*
 * Shows busy over available party places, for example "3/5", refreshing on each party-places
 * change and once at Init.
 */
using UnityEngine;
using CoreScripts.PlayerData;

namespace UI.GameUI
{
    public class BattleInfoBar : MonoBehaviour
    {
        [SerializeField]
        private InfoBlock partyFill;

        public void Init()
        {
            PlayerData.DataBattle.ChangedPartyPlacesEvent += RefreshFill;
            RefreshFill();
        }

        public void RefreshFill()
        {
            partyFill.SetData($"{PlayerData.DataBattle.GetNumberOfBusyPartyPlaces}/{PlayerData.DataBattle.GetNumberOfAvailablePartyPlaces}");
        }
    }
}
