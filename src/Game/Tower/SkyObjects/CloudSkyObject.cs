/*
 * A cloud that drifts sideways across the sky with a DOTween tween. Init gives it a random depth
 * and tints it toward skyColor the deeper it is. It then picks a random scale and starts moving.
 * Each pass runs linearly from the current x to the mirrored x over a random duration taken from
 * the base class limits, then calls StopMoving. SetProgressMoving jumps ahead by a fraction of the
 * remaining path and time.
 */
using CoreScripts.BaseScripts;
using DG.Tweening;
using UnityEngine;

namespace Game.Tower.SkyObjects
{
    public class CloudSkyObject : SkyObject
    {
        [SerializeField] private SpriteRenderer  cloudRenderer;
        [SerializeField] private Color           skyColor;
        
        private float                            startMovingPosition;
        private float                            endMovingPosition;
        private float                            timeMoving;
        
        public override void Init()
        {
            var newPosition = transform.localPosition;
            
            // Depth 0 keeps the cloud white, and depth 10 reaches skyColor.
            newPosition.z = Random.Range(0f, 10f);

            cloudRenderer.color = Color.Lerp(Color.white, skyColor, newPosition.z/10f);

            transform.localPosition = newPosition;
            
            
            // The scale falls between 0.5 and 2.
            transform.localScale = Vector3.one * (Random.value * 1.5f + 0.5f);

            StartMoving();
        }

        public override void StartMoving()
        {
            startMovingPosition = transform.localPosition.x;
            // The cloud travels to the mirror of its start across x = 0, so a start at -8 ends at
            // 8.
            endMovingPosition   = -startMovingPosition;
            
            timeMoving = UnityEngine.Random.Range(TimeMovingMin, TimeMovingMax);
            
            movingTween = transform.DOLocalMoveX(endMovingPosition, timeMoving).SetEase(Ease.Linear).OnComplete(StopMoving);
        }

        /// <summary>
        /// value is the fraction of the remaining path to skip. With start -8, end 8 and 20 s, a
        /// value of 0.25 moves the cloud to -4 and leaves 15 s. The old tween is then killed and a
        /// new one starts from there.
        /// </summary>
        public override void SetProgressMoving(float value)
        {
            var distance = endMovingPosition - startMovingPosition;

            startMovingPosition += distance * value;
            timeMoving          -= timeMoving * value;
            
            transform.localPosition = transform.localPosition.SetX(startMovingPosition);
            
            movingTween.Kill();

            movingTween = transform.DOLocalMoveX(endMovingPosition, timeMoving).SetEase(Ease.Linear).OnComplete(StopMoving);
        }
    }
}
