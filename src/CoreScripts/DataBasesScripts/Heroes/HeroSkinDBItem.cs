using UnityEngine;

namespace CoreScripts.DataBasesScripts.Heroes
{
    /// <summary>
    /// The body part sprites and face states of one hero skin.
    /// </summary>
    [System.Serializable]
    public class HeroSkinDBItem
    {
        public Sprite Head;
        public Sprite Body;

        public Sprite LeftArm;
        public Sprite LeftHand;
        public Sprite LeftLeg;

        public Sprite RightArm;
        public Sprite RightHand;
        public Sprite RightLeg;

        public Sprite[] StatesOfFace;
    }
}
