/*
 * Shows or hides its own GameObject for staged unlocks; ShowAsNew also snaps the scale to 1.3x and
 * shrinks it back to 1 as a pulse.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.GameUI
{
    public class UsersPathElement : MonoBehaviour
    {
        public void Hide() => gameObject.SetActive(false);

        public void Show() => gameObject.SetActive(true);

        public void ShowAsNew()
        {
            gameObject.SetActive(true);
            transform.localScale=Vector3.one*1.3f;
            // Three loops with DOTween's default restart type jump back to 1.3 each time, giving
            // three 0.3-second pulses.
            transform.DOScale(1, 0.3f).SetLoops(3);
        }
    }
}
