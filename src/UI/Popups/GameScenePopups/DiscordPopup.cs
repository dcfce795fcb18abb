using CoreScripts.PlayerData;
using UI.Popups.Core.AnimatedPopups;

namespace UI.Popups.GameScenePopups
{
    /// <summary>
    /// Shows the invitation message that the scene holds; once shown it is marked as seen.
    /// </summary>
    public class DiscordPopup : ScaleGrowingPopup
    {
        protected override void Show()
        {
            PlayerData.DataStatistic.HasSeenDiscordPopup = true;

            base.Show();
        }
    }
}
