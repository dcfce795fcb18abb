/*
 * Keeps a fixed set of sky objects cycling across a band near the top of the camera view. Init
 * measures the band and creates ten inactive instances per prefab. It hooks each object's stop
 * event back to SendSkyObject, so a finished object is repositioned and restarted rather than
 * destroyed. A random starting progress spreads out the first wave.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tower.SkyObjects
{
    public class PoolOfSkyObjects : MonoBehaviour
    {
        [SerializeField] private Transform parentOfSkyObjects = null;
        [SerializeField] private SkyObject[] prefabsOfSkyObjects = null;

        private List<SkyObject> poolOfSkyObjects = new List<SkyObject>();

        /// <summary>
        /// World-space rectangle built in Init; SendSkyObject reads it, so Init must run before any
        /// object is sent.
        /// </summary>
        private Bounds skyBounds = default;

        public void Init()
        {
            var camera = Camera.main;
            // Viewport x from -0.3 to 1.3 stretches the band past both screen edges, and y from
            // 0.55 to 1 keeps it in the upper part of the view.
            Vector2 minBound = camera.ViewportToWorldPoint(new Vector3(-0.3f, 0.55f, 0.0f));
            Vector2 maxBound = camera.ViewportToWorldPoint(new Vector3(1.3f, 1f, 0.0f));

            skyBounds = new Bounds((minBound + maxBound) / 2.0f, maxBound - minBound);

            poolOfSkyObjects = new List<SkyObject>();

            for (int i = 0; i < prefabsOfSkyObjects.Length; i++)
            {
                var prefab = prefabsOfSkyObjects[i];

                for (int j = 0; j < 10; j++)
                {
                    poolOfSkyObjects.Add(CreateNewSkyObject(prefab));
                }
            }

            for (int i = 0; i < poolOfSkyObjects.Count; i++)
            {
                poolOfSkyObjects[i].OnStopMovingEvent += SendSkyObject;

                SendSkyObject(poolOfSkyObjects[i]);

                poolOfSkyObjects[i].SetProgressMoving(Random.Range(0.3f, 0.6f));
            }
        }

        private SkyObject CreateNewSkyObject(SkyObject prefab)
        {
            var skyObject = Instantiate(prefab,parentOfSkyObjects);
            skyObject.gameObject.SetActive(false);
            return skyObject;
        }

        private void SendSkyObject(SkyObject skyObject)
        {
            bool isLeftSide = Random.value > 0.5f;

            skyObject.transform.position = new Vector2(isLeftSide ? skyBounds.max.x : skyBounds.min.x, Random.Range(skyBounds.min.y, skyBounds.max.y));
            skyObject.gameObject.SetActive(true);
            skyObject.Init();
        }
    }
}
