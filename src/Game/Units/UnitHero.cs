/*
 * Hero view with skin, sword, shield and animator, switching between battle, tavern, free and busy
 * looks. Init binds the data and caches the animator, so IsBusy and the state methods that use the
 * animator need Init to have succeeded first. Each look first resets colours and stops animation,
 * then applies its own alpha or battle setup.
 */
using CoreScripts.BaseScripts;
using CoreScripts.PlayerData.SaveModels.GameItems;
using DG.Tweening;
using Game.Enums;
using Game.Units.Heroes;
using UnityEngine;

namespace Game.Units
{
    public class UnitHero : Unit
    {
        [SerializeField] private HeroSkin skin = null;
        [SerializeField] private HeroSword sword = null;
        [SerializeField] private TextMesh shieldText = null;
        [SerializeField] private SpriteRenderer shield = null;

        [SerializeField] private SoundName hitSound=default;

        protected HeroGameUnitData heroData = null;

        private Animator heroAnimator = null;

        public override TypeGameUnit GetTypeGameUnit => TypeGameUnit.Hero;

        public override GameUnitData GetGameUnitData => heroData;

        public override void Init(GameUnitData data)
        {
            // Data of any other type leaves heroData null and skips all setup.
            if ((heroData = data as HeroGameUnitData) == null)
                return;

            skin.SetSkin(heroData.GetLevel);

            heroAnimator = GetComponentInChildren<Animator>();

            sword.Init();

            // Shows the level counted from one, so level 0 prints "1".
            shieldText.text = $"{heroData.GetLevel + 1}";
        }

        public override void ClearUnit()
        {
            heroData = null;
        }

        public bool IsBusy => heroData.IsBusy;

        public void SetBattleState()
        {
            // Must come first: it disables the animator and hides the sword, which the following
            // lines turn back on.
            SetLikeFree();

            // Rebind resets the animator to its default state before the battle flag is set.
            heroAnimator.Rebind();
            heroAnimator.enabled = true;
            heroAnimator.SetBool("IsInBattle", true);

            sword.SetVisible(true);

            shield.transform.localPosition = new Vector3(0.274f, 0.074f, -0.4f);
        }

        public void SetTavernState()
        {
            // HeroCrate reports Box and its Init never assigns heroAnimator, so this check keeps
            // crates away from the animator calls below.
            if (GetTypeGameUnit != Enums.TypeGameUnit.Hero)
                return;

            if (heroData.IsBusy)
            {
                SetLikeBusy();
                
                shield.transform.localPosition = new Vector3(0.302f, -0.438f, -1.32f);
            }
            else
            {
                SetLikeFree();

                shield.transform.localPosition = new Vector3(0.302f, -0.438f, -1.32f);
            }
        }

        public void SetLikeFree()
        {
            SetColorAsDefault();

            SwitchOffAnimationAndSword();

            skin.Color = skin.Color.SetAlpha(1.0f);
            shield.color = shield.color.SetAlpha(1.0f);
        }

        public void SetLikeBusy()
        {
            SetColorAsDefault();

            SwitchOffAnimationAndSword();

            // Busy heroes are drawn half transparent.
            skin.Color = skin.Color.SetAlpha(0.5f);
            shield.color = shield.color.SetAlpha(0.5f);
        }

        private void SwitchOffAnimationAndSword()
        {
            heroAnimator.Rebind();
            heroAnimator.enabled = false;

            sword.SetVisible(false);
        }

        private void SetColorAsDefault()
        {
            // Stops tweens targeting the skin component before forcing white.
            skin.DOKill();

            skin.Color = Color.white;
            shield.color = Color.white;
        }

        public void PlaySlash()
        {
            SoundController.Play2D(hitSound);

            heroAnimator.SetTrigger("Turn");
        }

        public void SetRunState(bool value)
        {
            heroAnimator.SetBool("Run", value);
        }
    }
}
