/*
 * Draws a short expanding, fading wave where the player presses, using a pool of sprite renderers
 * that grows on demand. A renderer's enabled flag marks it as in use.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Controllers
{
    public class PlayerTapController : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private Transform playerTapObjectsParent;
        [SerializeField] private SpriteRenderer wavePrefab;
        List<SpriteRenderer> wavePool = new List<SpriteRenderer>();

        Color alpha = new Color(1, 1, 1, 0);

        private void Awake()
        {
            // Ten waves are pre-created and disabled, so early taps need no instantiation.
            for (var i = 0; i < 10; i++)
            {
                CreateWave();
            }
        }

        private SpriteRenderer CreateWave()
        {
            var wave = Instantiate(wavePrefab, Vector3.zero, Quaternion.identity, playerTapObjectsParent);
            wave.enabled = false;
            wavePool.Add(wave);
            return wave;
        }

        private SpriteRenderer GetWave()
        {
            for (var i = 0; i < wavePool.Count; i++)
            {
                if (!wavePool[i].enabled)
                    return wavePool[i];
            }

            return CreateWave();
        }

        void SpawnWave(Vector2 position)
        {
            var wave = GetWave();
            wave.enabled = true;
            wave.color = Color.white;
            wave.DOColor(alpha, 0.4f);

            // The press position is in screen pixels; it is converted with the main camera and
            // flattened to z = 0.
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(position);
            worldPoint.z = 0;
            wave.transform.position = worldPoint;

            wave.transform.localScale = Vector3.zero;
            // Scale and fade both take 0.4 s; disabling the wave at the end returns it to the
            // pool.
            wave.transform.DOScale(Vector3.one * 3, 0.4f).OnComplete(() =>
            {
                wave.enabled = false;
            });
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // pressPosition is where the press began.
            SpawnWave(eventData.pressPosition);
        }
    }
}
