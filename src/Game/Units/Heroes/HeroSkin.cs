/*
 * Dresses a segmented hero figure from a skin database entry and tints all its parts together.
 * SetSkin copies each body part's sprite and the first face state. The Color property pushes one
 * colour to every renderer and to the level text. ExecuteInEditMode together with OnValidate lets
 * the serialized id preview the skin in the editor.
 */
using CoreScripts.DataBasesScripts.Heroes;
using UnityEngine;

namespace Game.Units.Heroes
{
    [ExecuteInEditMode]
    public class HeroSkin : MonoBehaviour
    {
        [SerializeField] private int id = 0;

        [SerializeField] private TextMesh level = null;

        [SerializeField] private SpriteRenderer head = null;
        [SerializeField] private SpriteRenderer body = null;

        [SerializeField] private SpriteRenderer leftArm = null;
        [SerializeField] private SpriteRenderer leftHand = null;
        [SerializeField] private SpriteRenderer leftLeg = null;

        [SerializeField] private SpriteRenderer rightArm = null;
        [SerializeField] private SpriteRenderer rightHand = null;
        [SerializeField] private SpriteRenderer rightLeg = null;

        [SerializeField] private SpriteRenderer face = null;

        /// <summary>
        /// Face sprites of the current skin; only the first one is shown here.
        /// </summary>
        private Sprite[] statesOfFace = null;

        /// <summary>
        /// A stored copy of the last value set; the getter does not read the renderers back, and
        /// the value is transparent black until first set.
        /// </summary>
        private Color actualColor = default;

        public void SetSkin(int idSkin)
        {
            HeroSkinDBItem skin = HeroSkinsDB.Current.GetHeroSkinDBItem(idSkin);
            
            // An id with no entry reuses the last skin and prints id+1 as a level, so id 12 shows
            // the last skin with "13". Ids that have their own skin show no text.
            if (skin == null)
            {
                skin = HeroSkinsDB.Current.GetLastHeroSkinItem();
                level.text = $"{idSkin + 1}";
            }
            else
            {
                level.text = string.Empty;
            }

            id = idSkin;

            head.sprite = skin.Head;
            body.sprite = skin.Body;

            leftArm.sprite = skin.LeftArm;
            leftHand.sprite = skin.LeftHand;
            leftLeg.sprite = skin.LeftLeg;

            rightArm.sprite = skin.RightArm;
            rightHand.sprite = skin.RightHand;
            rightLeg.sprite = skin.RightLeg;

            statesOfFace = skin.StatesOfFace;
            if (statesOfFace == null || statesOfFace.Length == 0)
                face.sprite = null;
            else
                face.sprite = statesOfFace[0];
        }

        public Color Color
        {
            get { return actualColor; }
            set 
            {
                actualColor = value;

                level.color = actualColor; 

                head.color = actualColor;
                body.color = actualColor;

                leftArm.color = actualColor;
                leftHand.color = actualColor;
                leftLeg.color = actualColor;

                rightArm.color = actualColor;
                rightHand.color = actualColor;
                rightLeg.color = actualColor;

                face.color = actualColor;
            }
        }

        private void OnValidate()
        {
            SetSkin(id);
        }
    }
}
