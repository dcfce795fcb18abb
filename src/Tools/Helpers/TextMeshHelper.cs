/*
 * Applies a sorting layer, chosen by its index in SortingLayer.layers, and a sorting order to this
 * object's renderer, both at Awake and on inspector edits.
 */
using UnityEngine;

namespace Tools.Helpers
{
    public class TextMeshHelper : MonoBehaviour
    {
        [SerializeField] private int layer = 0;
        [SerializeField] private int order = 0;

        private new Renderer renderer = null;

        private void Awake()
        {
            renderer = GetComponent<Renderer>();

            Refresh();
        }

        private void Refresh()
        {
            renderer.sortingLayerName = SortingLayer.layers[layer].name;
            renderer.sortingOrder = order;
        }

        private void OnValidate()
        {
            // In the editor OnValidate can run before Awake, so the renderer is fetched first.
            if (renderer == null)
            {
                Awake();
                return;
            }

            Refresh();
        }
    }
}
