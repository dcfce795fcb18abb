/*
 * Animates a pointing hand whose transform lives in screen coordinates, converting world positions
 * through the main camera. It offers a fly-in that shrinks the hand from 10 to 1 while travelling,
 * a pulsing click loop built as a DOTween sequence, an endless coroutine sliding between two
 * re-read positions, and per-physics-step following of a transform. Move stops any running move
 * and click first, while Clicking stops only the previous click. Sliding and following end only
 * through their own Stop methods.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Tutorial.Other
{
    public class TutorialHand : MonoBehaviour
    {
        [SerializeField] private Transform simpleHandTransform;
        [SerializeField] private GameObject clickHandGameObject;

        private Sequence clickingSequence;
        private Sequence slidingSequence;
        private Tween moveTween;
        private Tween moveScaleTween;

        private Bounds cameraBounds;

        private Coroutine sliding;
        private Coroutine scaling;

        private Transform targetForFollowing;

        /// <summary>
        /// Init must run before GetFarPosition; until then cameraBounds is the default zero-size
        /// box at the origin. orthographicSize is half the visible height, so multiplying by 3
        /// gives a box 1.5 times the view. With size 5 on a 1080×1920 screen, the height is 15 and
        /// the width is 15×1080/1920 = 8.4375, centred on the camera's position at Init time.
        /// </summary>
        public void Init()
        {
            var height = Camera.main.orthographicSize * 3;
            var width = height * Screen.width / Screen.height;
            cameraBounds = new Bounds(Camera.main.transform.position, new Vector3(width, height, 0));

            clickHandGameObject.SetActive(false);
        }

        /// <summary>
        /// Picks a random point on the border of cameraBounds: half the time on the left or right
        /// edge with a random y, otherwise on the top or bottom edge with a random x. While the
        /// camera stays where it was at Init, the box reaches a quarter of the view past each
        /// screen edge, so the point lies off-screen.
        /// </summary>
        public Vector3 GetFarPosition()
        {
            float x, y;

            if (UnityEngine.Random.value < 0.5)
            {
                x = UnityEngine.Random.value < 0.5 ? cameraBounds.min.x : cameraBounds.max.x;
                y = UnityEngine.Random.Range(cameraBounds.min.y, cameraBounds.max.y);
            }
            else
            {
                x = UnityEngine.Random.Range(cameraBounds.min.x, cameraBounds.max.x);
                y = UnityEngine.Random.value < 0.5 ? cameraBounds.min.y : cameraBounds.max.y;
            }

            return Camera.main.WorldToScreenPoint(new Vector3(x, y));
        }

        public Vector3 GetCenterPosition()
        {
            return Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0.5f));
        }

        public void Move(Vector3 position, float time, bool isWorldCoords = true, Action onComplete = null)
        {
            gameObject.SetActive(true);

            StopMove();
            StopClicking();

            var pos = position;

            // Starting at scale 10 and tweening to 1 over the same time as the move makes the hand
            // shrink as it flies in.
            transform.localScale = Vector3.one * 10;

            if (isWorldCoords)
            {
                pos = Camera.main.WorldToScreenPoint(position);
            }

            moveScaleTween = transform.DOScale(1f, time);
            
            moveTween = transform.DOMove(pos, time).OnComplete(() =>
            {
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Does nothing when no active move tween exists. Kill does not run the tween's OnComplete,
        /// so a stopped move never calls its onComplete.
        /// </summary>
        public void StopMove()
        {
            if (moveTween == null || !moveTween.IsActive())
            {
                return;
            }
            
            moveScaleTween.Kill();
            moveTween.Kill();
            moveTween = null;
        }

        /// <summary>
        /// times goes to SetLoops, so -1 loops forever and onComplete never runs. One click takes
        /// 0.8/speed seconds: press to 0.7 in 0.3/speed, show the click image, hide it after
        /// 0.1/speed, release in 0.3/speed, then pause 0.1/speed. At speed 2 that is 0.4 s.
        /// </summary>
        public void Clicking(int times, float speed = 0, Action onComplete = null)
        {
            if (speed <= 0)
            {
                speed = 1;
            }

            gameObject.SetActive(true);

            StopClicking();

            simpleHandTransform.localScale = Vector3.one;
            clickingSequence = DOTween.Sequence().SetLoops(times).SetEase(Ease.Linear)
                .Append(simpleHandTransform.DOScale(0.7f, 0.3f / speed).OnStepComplete(() => clickHandGameObject.SetActive(true)))
                .Append(DOVirtual.DelayedCall(0.1f / speed, () => clickHandGameObject.SetActive(false)))
                .Append(simpleHandTransform.DOScale(1f, 0.3f / speed))
                .AppendInterval(0.1f / speed).OnComplete(() =>
                {
                    onComplete?.Invoke();
                });
        }

        /// <summary>
        /// Scale and click image are reset only when a live sequence was actually killed.
        /// </summary>
        public void StopClicking()
        {
            if (clickingSequence != null && clickingSequence.IsActive())
            {
                clickingSequence.Kill();
                clickingSequence = null;

                simpleHandTransform.localScale = Vector3.one;
                clickHandGameObject.SetActive(false);
            }
        }

        public void StartSliding(Func<Vector3> getFirstPosition, Func<Vector3> getSecondPosition)
        {
            sliding = StartCoroutine(Sliding(getFirstPosition, getSecondPosition));
        }

        /// <summary>
        /// Runs until StopSliding: a 0.15 s press while moving first to second in 1 s, then a 0.07
        /// s release while returning in 0.3 s. Both positions are re-read each frame, so moving
        /// targets are tracked. Scaling here changes the whole hand's transform, not
        /// simpleHandTransform.
        /// </summary>
        private IEnumerator Sliding(Func<Vector3> getFirstPosition, Func<Vector3> getSecondPosition)
        {
            const float durationOfToSecondPositionAnimation = 1f;
            const float durationOfToFirstPositionAnimation = 0.3f;

            float startTimeToSecondPositionTween = 0;
            float startTimeToFirstPositionTween = 0;
            
            transform.position = getFirstPosition();

            Action onHandDown = () => clickHandGameObject.SetActive(true);
            Action onHandUp = () => clickHandGameObject.SetActive(false);

            Func<float, float> GetNowTimeOfSliding = (value) => { return Time.time - value; };
            
            while (true)
            {
                scaling = StartCoroutine(Scaling(1f, 0.7f, 0.15f, onHandDown));

                startTimeToSecondPositionTween = Time.time;

                WaitForEndOfFrame update = new WaitForEndOfFrame();
                
                while (GetNowTimeOfSliding(startTimeToSecondPositionTween) < durationOfToSecondPositionAnimation)
                {
                    yield return update;

                    float lerpT = Mathf.Clamp01(GetNowTimeOfSliding(startTimeToSecondPositionTween) / durationOfToSecondPositionAnimation);
                    transform.position = Vector3.Lerp(getFirstPosition(), getSecondPosition(), lerpT);
                }

                transform.position = getSecondPosition();

                StopCoroutine(scaling);
                scaling = null;
                
                onHandUp();
                scaling = StartCoroutine(Scaling(0.7f, 1f, 0.07f));

                startTimeToFirstPositionTween = Time.time;

                while (GetNowTimeOfSliding(startTimeToFirstPositionTween) < durationOfToFirstPositionAnimation)
                {
                    yield return update;

                    float lerpT = Mathf.Clamp01(GetNowTimeOfSliding(startTimeToFirstPositionTween) / durationOfToFirstPositionAnimation);
                    transform.position = Vector3.Lerp(getSecondPosition(), getFirstPosition(), lerpT);
                }

                transform.position = getFirstPosition();

                StopCoroutine(scaling);
                scaling = null;

                yield return null;
            }
        }

        /// <summary>
        /// The lerp factor is the elapsed share of the duration, so the scale moves evenly from
        /// startScale to endScale.
        /// </summary>
        private IEnumerator Scaling(float startScale, float endScale, float time, Action callBack = null)
        {
            // With a 0.15 s duration and 0.05 s frames, time goes roughly 0.10, 0.05, 0.00, -0.05.
            // That gives lerp factors 1/3, 2/3, 1 and then 4/3, which Mathf.Lerp clamps to
            // endScale.
            float duration = time;
            
            WaitForEndOfFrame update = new WaitForEndOfFrame();
            
            while (time >= 0)
            {
                yield return update;
                time -= Time.deltaTime;

                float nowScale = Mathf.Lerp(startScale, endScale, (duration - time) / duration);
                transform.localScale = Vector3.one * nowScale;
            }
            transform.localScale = Vector3.one * endScale;

            callBack?.Invoke();
        }

        /// <summary>
        /// Both scales are reset because a Scaling coroutine stopped midway leaves the hand partly
        /// pressed.
        /// </summary>
        public void StopSliding()
        {
            simpleHandTransform.localScale = Vector3.one;
            transform.localScale = Vector3.one;
            
            if (sliding != null)
            {
                StopCoroutine(sliding);
            }
            
            if (scaling != null)
            {
                StopCoroutine(scaling);
            }
            
            sliding = null;
            scaling = null;
        }

        public void StartFollowing(Transform target)
        {
            targetForFollowing = target;
        }

        public void StopFollowing()
        {
            targetForFollowing = null;
        }

        /// <summary>
        /// Runs every physics step while a target is set, placing the hand 0.3 world units above
        /// the target, converted to screen coordinates.
        /// </summary>
        private void FixedUpdate()
        {
            if (targetForFollowing != null)
            {
                transform.position = Camera.main.WorldToScreenPoint(targetForFollowing.position + Vector3.up * 0.3f);
            }
        }
    }
}
