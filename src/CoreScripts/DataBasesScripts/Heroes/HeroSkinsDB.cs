using UnityEngine;

namespace CoreScripts.DataBasesScripts.Heroes
{
    /// <summary>
    /// The hero skins by hero id; Current is the one the scene holds.
    /// </summary>
    public class HeroSkinsDB : MonoBehaviour
    {
        public static HeroSkinsDB Current { get; private set; }

        [SerializeField] private HeroSkinDBItem[] skins;

        private void Awake()
        {
            Current = this;
        }

        /// <summary>
        /// Null for an id past the last skin.
        /// </summary>
        public HeroSkinDBItem GetHeroSkinDBItem(int id) => id < skins.Length ? skins[id] : null;

        public HeroSkinDBItem GetLastHeroSkinItem() => skins[skins.Length - 1];
    }
}
