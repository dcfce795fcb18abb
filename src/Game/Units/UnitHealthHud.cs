/*
 * Health bar that scales along x by current over target health and prints both values as formatted
 * numbers.
 */
using TMPro;
using UnityEngine;

namespace Game.Units
{
    public class UnitHealthHud : MonoBehaviour
    {
        [SerializeField] private Transform hud = null;

        [SerializeField] private TextMeshPro hudText = null;

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetFillAmmount(double nowValue, double targetValue)
        {
            // For example, 250 of 1000 gives 0.25, a quarter-width bar.
            float currentValue = (float)(nowValue / targetValue);

            hud.localScale = new Vector3( currentValue, 1,1);

            hudText.text = string.Format("{0} / {1}", nowValue.FormatBigNumeric(), targetValue.FormatBigNumeric());
        }
    }
}
