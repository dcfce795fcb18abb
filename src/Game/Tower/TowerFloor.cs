/*
 * One tower floor: a shadow overlay used for fading, a background sprite and a number plate.
 */
using UnityEngine;

namespace Game.Tower
{
    public class TowerFloor : MonoBehaviour
    {
        [SerializeField] private TowerShadow floorShadow = null;
        [SerializeField] private SpriteRenderer floorBackground = null;
        [SerializeField] private SpriteRenderer floorTable = null;

        [SerializeField] private TextMesh floorNumberText = null;

        /// <summary>
        /// A value of 1 clears the shadow so the floor is fully shown, and 0 applies the shadow
        /// fully; TowerShadow scales it further by maxAlpha.
        /// </summary>
        public void SetVisible(float value)
        {
            floorShadow.SetAlpha(1.0f - value);
        }

        public void SetBackground(Sprite backgraund)
        {
            floorBackground.sprite = backgraund;
        }

        public void RefreshFloorNumber(int numberfloor)
        {
            // Floor 0 hides its plate but still gets its text.
            floorTable.gameObject.SetActive(numberfloor != 0);

            floorNumberText.text = $"{numberfloor}";
        }
    }
}
