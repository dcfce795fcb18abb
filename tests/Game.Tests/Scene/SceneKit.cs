using UnityEngine;

namespace Game.Tests.Scene
{
    /// <summary>
    /// Builds the few scene objects a test needs.
    /// </summary>
    internal static class SceneKit
    {
        public static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var gameObject = new GameObject(name);
            if (parent != null) gameObject.transform.SetParent(parent);
            return gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A child of the owner that the owner's serialized field points at.
        /// </summary>
        public static T Part<T>(Component owner, string field) where T : Component
        {
            var part = Make<T>(field, owner.transform);
            owner.Set(field, part);
            return part;
        }
    }
}
