/*
 * Component whose Start does nothing.
 */
using UnityEngine;

namespace Tools.ForEditor
{
    public class DebugPlayerDataInitializer : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
