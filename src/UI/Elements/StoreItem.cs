using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Elements
{
    /// <summary>
    /// One hero of the store popup: face, level, price and buy button.
    /// </summary>
    public class StoreItem : MonoBehaviour
    {
        [SerializeField] private Image face;
        [SerializeField] private Text level;
        [SerializeField] private Text price;
        [SerializeField] private BuyButton buyButton;

        public BuyButton GetBuyButton => buyButton;

        public void SetHero(Sprite faceOfHero, int idHero)
        {
            face.sprite = faceOfHero;
            level.text = $"{idHero + 1}";
        }

        public void SetPrice(double value) => price.text = GameHelper.FormatBigNumeric(value);
    }
}
