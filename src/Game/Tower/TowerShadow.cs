/*
 * Sets a shadow sprite's opacity to alpha scaled by maxAlpha; for example, SetAlpha(0.5) with
 * maxAlpha 0.8 gives 0.4. OnValidate reapplies it whenever the inspector changes.
 */
using CoreScripts.BaseScripts;
using UnityEngine;

namespace Game.Tower
{
    public class TowerShadow : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer shadow = null;

        [SerializeField, Range(0.0f, 1.0f)] private float maxAlpha = 0;
        [SerializeField, Range(0.0f, 1.0f)] private float alpha = 0;

        public void SetAlpha(float value)
        {
            alpha = value;

            shadow.color = shadow.color.SetAlpha(alpha * maxAlpha);
        }

        private void OnValidate()
        {
            SetAlpha(alpha);
        }
    }
}
