using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Shows the number of the location just reached, as the tower floors number it.
    /// </summary>
    public class NewLocationPopup : ScaleGrowingPopup
    {
        [SerializeField] private Text location;

        public void SetLocation(int actualLocation)
        {
            location.text = $"{actualLocation}";
        }
    }
}
