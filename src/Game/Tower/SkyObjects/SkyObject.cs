/*
 * Base for pooled sky objects. Subclasses supply Init, StartMoving and SetProgressMoving, and may
 * keep their tween in movingTween so StopMoving can end it.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Game.Tower.SkyObjects
{
    public abstract class SkyObject : MonoBehaviour
    {
        public event Action<SkyObject> OnStopMovingEvent;

        [SerializeField] protected float TimeMovingMin = 0;
        [SerializeField] protected float TimeMovingMax = 0;

        protected Tweener movingTween = null;

        public abstract void Init();

        public abstract void StartMoving();

        public abstract void SetProgressMoving(float value);

        public void StopMoving()
        {
            movingTween?.Kill();
            transform.DOKill();

            // Raised only after the tweens are killed, so a listener that restarts the object does
            // not compete with a leftover tween.
            OnStopMovingEvent?.Invoke(this);
        }
    }
}
