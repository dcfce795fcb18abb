/*
 * Empty component marked to run in edit mode.
 */
using UnityEngine;

namespace Tools.ForEditor
{
    [ExecuteInEditMode]
    public class ScreenSizeChecker : MonoBehaviour
    {
    }
}
