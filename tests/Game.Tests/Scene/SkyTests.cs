/*
 * Checks where a pool of sky objects places its clouds. The pool is built from one cloud prefab
 * with a moving time of 10 to 20, and each cloud it creates must start part way across the sky
 * rather than at an edge.
 */
using Game.Tower.SkyObjects;
using UnityEngine;
using Xunit;
using static Game.Tests.Scene.SceneKit;

namespace Game.Tests.Scene
{
    public class SkyTests
    {
        [Fact]
        public void CloudsStartPartWayAlongTheirPathAcrossTheSky()
        {
            EngineHost.Reset();
            Make<Camera>("Camera").gameObject.tag = "MainCamera";
            var cloud = Make<CloudSkyObject>("Cloud").Set("TimeMovingMin", 10f).Set("TimeMovingMax", 20f);
            Part<SpriteRenderer>(cloud, "cloudRenderer");
            EngineHost.Prefab(cloud.gameObject);
            var sky = Make<PoolOfSkyObjects>("Sky");
            sky.Set("parentOfSkyObjects", sky.transform).Set("prefabsOfSkyObjects", new SkyObject[] { cloud }).Init();

            // Sent from an edge of the band (+-edge) towards the other, each cloud is 30% to 60% along its path.
            float edge = Camera.main.ViewportToWorldPoint(new Vector3(1.3f, 1f, 0f)).x;
            // Starting from -edge, 30% and 60% along give -0.4·edge and 0.2·edge. Starting from
            // +edge, they give 0.4·edge and -0.2·edge. So either direction stays within ±0.4·edge.
            Assert.All(sky.GetComponentsInChildren<CloudSkyObject>(), c => Assert.InRange(c.transform.localPosition.x, -0.4f * edge, 0.4f * edge));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
