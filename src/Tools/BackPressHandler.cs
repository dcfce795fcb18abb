/*
 * Keeps one persistent instance that turns an Escape press, which Android's back button also
 * produces, into a static event.
 */
using System;
using UnityEngine;

namespace Tools
{
    public class BackPressHandler : MonoBehaviour
    {
        private static BackPressHandler current = null;

        public static event Action BackPressEvent;

        private void Start()
        {
            // Later copies, such as those from reloading a scene that holds one, destroy
            // themselves.
            if (current != null)
            {
                Destroy(gameObject);
                return;
            }

            current = this;

            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            BackPressEvent?.Invoke();
        }
    }
}
