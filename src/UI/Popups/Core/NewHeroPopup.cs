using Game.Units;
using UI.Popups.Core.AnimatedPopups;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups.Core
{
    /// <summary>
    /// Shows the face and level of a hero that has just entered the collection.
    /// </summary>
    public class NewHeroPopup : ScaleGrowingPopup
    {
        [SerializeField] private DataBaseOfUnits heroFaces;
        [SerializeField] private Image face;
        [SerializeField] private Text level;

        public void SetIdNewHero(int idHero)
        {
            face.sprite = heroFaces.GetUnit(idHero);
            level.text = $"{idHero + 1}";
        }
    }
}
