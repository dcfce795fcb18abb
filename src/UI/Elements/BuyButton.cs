using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// A buy button whose tag a tutorial scenario can set.
    /// </summary>
    public class BuyButton : MonoBehaviour
    {
        public Button GetButton => GetComponent<Button>();

        public void SetTag(string value) => gameObject.tag = value;
    }
}
