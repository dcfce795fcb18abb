/*
 * Runs the main game screen's buttons: it reveals features as the player's location id rises,
 * keeps the quick buy hero button's price, portrait and enabled state in step with coins and
 * tavern space, and on every fixed step refreshes the holy strike and blacksmith timers. Init must
 * run once before use. It subscribes to player data events and hides each feature whose unlock
 * location has not been reached. Each reveal handler removes itself once its threshold is met, so
 * a feature appears only once. The thresholds are inventory at location 1, hero store at 2,
 * upgrades at 3, and holy strike and blacksmith at 4.
 */
using Game;
using Game.Enums;
using DG.Tweening;
using UI.Popups.Controllers;
using Game.Units;
using UnityEngine;
using UnityEngine.UI;
using CoreScripts;
using CoreScripts.PlayerData;

namespace UI.GameUI
{
    public class MainGameButtons : MonoBehaviour
    {
        [SerializeField] private Button heroesStoreButton;
        [SerializeField] private Button upgradesButton;
        [Space]
        [SerializeField] private Button inventoryButtons;
        [SerializeField] private GameObject inventoryAttention;

        [Space]
        [SerializeField] private Button buyHeroButton;
        [SerializeField] private DataBaseOfUnits unitsDB;
        [SerializeField] private Image faceOfHero;
        [SerializeField] private Text priceOfHero;

        [Space]
        [SerializeField] private Button holyStrikeButton;
        [SerializeField] private Text holyStrikeTimer;
        [SerializeField] private GameObject holyStrikeTimerContainer;
        [SerializeField] private GameObject holyStrikeReadyContainer;

        [Space]
        [SerializeField] private Button blacksmithButton;
        [SerializeField] private Text blacksmithTimer;
        [SerializeField] private GameObject blacksmithTimerContainer;
        [SerializeField] private GameObject blacksmithReadyContainer;

        [Space]
        private UsersPathElement heroesStoreUsersPath;

        public void Init()
        {
            // The attention marker is re-evaluated whenever an item arrives and shows only while
            // the inventory is not checked.
            PlayerData.DataInventory.NewItemInInventoryEvent += NewItemInTheInventory;
            // Both a tavern refresh and any money change can alter the two conditions that gate
            // the buy button, which are free tavern places and enough coins.
            PlayerData.DataResources.TavernRefreshedEvent += CheckAvailableBuyHeroButton;
            // The lambda ignores the money type, so a change in any currency triggers a refresh.
            PlayerData.DataResources.ChangedMoneyValue += (typeMoney) => CheckAvailableBuyHeroButton();

            // Initial sync, so the button is correct before any event fires.
            CheckAvailableBuyHeroButton();

            // heroesStoreButton must carry a UsersPathElement; the store is shown and hidden
            // through it so that a later unlock can use the ShowAsNew pulse.
            heroesStoreUsersPath = heroesStoreButton.GetComponent<UsersPathElement>();
            // Each block below hides a feature and subscribes its reveal handler only while the
            // location is under that feature's threshold. For example, at location 2 the inventory
            // and store stay visible, while upgrades (3), holy strike and blacksmith (4) are
            // hidden and wait for LocationChangedEvent.
            if (PlayerData.DataBattle.GetIdActualLocation < 1)
            {
                PlayerData.DataBattle.LocationChangedEvent += CheckVisibleOfInventory;
                inventoryButtons.gameObject.SetActive(false);
            }
            if (PlayerData.DataBattle.GetIdActualLocation < 2)
            {
                PlayerData.DataBattle.LocationChangedEvent += CheckVisibleOfHeroStore;
                heroesStoreUsersPath.Hide();
            }
            else heroesStoreUsersPath.Show();

            if (PlayerData.DataBattle.GetIdActualLocation < 3)
            {
                PlayerData.DataBattle.LocationChangedEvent += CheckVisibleOfUpgrades;
                upgradesButton.gameObject.SetActive(false);
            }

            // Both handlers share threshold 4, and each unsubscribes itself independently.
            if (PlayerData.DataBattle.GetIdActualLocation < 4)
            {
                PlayerData.DataBattle.LocationChangedEvent += CheckVisibleOfHolyStrike;
                PlayerData.DataBattle.LocationChangedEvent += CheckVisibleOfBlacksmith;

                holyStrikeButton.gameObject.SetActive(false);
                blacksmithButton.gameObject.SetActive(false);
            }

            // It starts disabled, so the first FixedUpdate that finds no time left sees a disabled
            // button and runs the ready transition.
            holyStrikeButton.interactable = false;
        }

        private void CheckVisibleOfHeroStore()
        {
            // Called on every location change until the threshold is reached; below it, the
            // handler returns and stays subscribed.
            if (PlayerData.DataBattle.GetIdActualLocation < 2) return;
            PlayerData.DataBattle.LocationChangedEvent -= CheckVisibleOfHeroStore;

            heroesStoreUsersPath.ShowAsNew();
        }

        private void CheckVisibleOfUpgrades()
        {
            if (PlayerData.DataBattle.GetIdActualLocation < 3) return;
            PlayerData.DataBattle.LocationChangedEvent -= CheckVisibleOfUpgrades;

            upgradesButton.gameObject.SetActive(true);
        }

        private void CheckVisibleOfInventory()
        {
            if (PlayerData.DataBattle.GetIdActualLocation < 1) return;
            PlayerData.DataBattle.LocationChangedEvent -= CheckVisibleOfInventory;

            inventoryButtons.gameObject.SetActive(true);
        }

        private void CheckVisibleOfHolyStrike()
        {
            if (PlayerData.DataBattle.GetIdActualLocation < 4) return;
            PlayerData.DataBattle.LocationChangedEvent -= CheckVisibleOfHolyStrike;

            holyStrikeButton.gameObject.SetActive(true);
        }

        private void CheckVisibleOfBlacksmith()
        {
            if (PlayerData.DataBattle.GetIdActualLocation < 4) return;
            PlayerData.DataBattle.LocationChangedEvent -= CheckVisibleOfBlacksmith;

            blacksmithButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Recomputed on every read from Balance's current optimal hero id, so the price always
        /// matches the hero that would be bought now.
        /// </summary>
        private double PriceForNextHero
        {
            get
            {
                int heroId = Balance.GetOptimalHeroId();

                return Balance.GetPriceHero(heroId);
            }
        }
        private void CheckAvailableBuyHeroButton()
        {
            //	позиция героя для продажи
            int heroId = Balance.GetOptimalHeroId();

            // Interactable only when the coins cover the price and the tavern has an empty place;
            // the &= below makes both conditions required.
            buyHeroButton.interactable = PlayerData.DataResources.IsEnoughtMoneyForRemove(PriceForNextHero, TypeMoney.Coin);
            buyHeroButton.interactable &= PlayerData.DataResources.HasEmptyPlacesAtTheTaver();

            // The price and portrait are updated even when the button is disabled.
            priceOfHero.text = GameHelper.FormatBigNumeric(PriceForNextHero, true);
            faceOfHero.sprite = unitsDB.GetUnit(heroId);
        }

        public void TryBuyHero()
        {
            // If RemoveMoney returns false, nothing changes. On success the hero goes to the
            // tavern, purchase counters rise, and the button is re-checked because coins and
            // tavern space have changed.
            if (PlayerData.DataResources.RemoveMoney(PriceForNextHero, TypeMoney.Coin))
            {
                int heroId = Balance.GetOptimalHeroId();
                PlayerData.DataResources.AddNewHeroToTavern(heroId);
                PlayerData.DataStatistic.NumberOfQuickHeroPurchases++;
                PlayerData.DataProgress.CreatureCollection.GetCreatureCollectionItem(heroId).TimesPurchased++;
                CheckAvailableBuyHeroButton();
            }
        }

        /// <summary>
        /// Both timers are polled on every fixed step instead of being driven by events.
        /// </summary>
        private void FixedUpdate()
        {
            #region holyStrike
            double holyStrikeTimeLeft = PlayerData.DataBattle.GetHolyStrikTimeLeft();
            if (holyStrikeTimeLeft > 0)
            {
                holyStrikeButton.interactable = false;
                holyStrikeTimer.text = GameHelper.GetTimeStringLikeTimer(holyStrikeTimeLeft);
            }
            else
            {
                // The ready transition runs only on the step where the button goes from disabled
                // to enabled, so the pulse tween is started once rather than stacked on every
                // step.
                if (! holyStrikeButton.interactable)
                {
                    // SetLoops(-1) repeats the 1.2x yoyo pulse forever, until PressHolyStrike
                    // kills it.
                    holyStrikeButton.transform.DOScale(Vector3.one * 1.2f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutFlash);

                    holyStrikeTimerContainer.SetActive(false);
                    holyStrikeReadyContainer.SetActive(true);
                }
                holyStrikeButton.interactable = true;
                holyStrikeTimer.text = GameHelper.GetTimeStringLikeTimer(0);
            }
            #endregion holyStrike

            #region blacksmith
            // The text is written on every step, but the containers are swapped only when their
            // state disagrees with the time left, which avoids repeated SetActive calls.
            double blacksmithTimeLeft = PlayerData.DataResources.GetTimeTillNextGiftChest();
            blacksmithTimer.text = GameHelper.GetTimeStringLikeTimer(blacksmithTimeLeft);
            if (blacksmithTimeLeft > 0)
            {
                if (!blacksmithTimerContainer.activeSelf)
                {
                    blacksmithTimerContainer.SetActive(true);
                    blacksmithReadyContainer.SetActive(false);
                }
            }
            else
            {
                if (blacksmithTimerContainer.activeSelf)
                {
                    blacksmithTimerContainer.SetActive(false);
                    blacksmithReadyContainer.SetActive(true);
                }
            }
            #endregion blacksmith
        }

        /// <summary>
        /// Stops the pulse, eases the scale back to 1 over one second and swaps back to the timer
        /// view. The button becomes disabled again on the next FixedUpdate that sees time left.
        /// </summary>
        public void PressHolyStrike()
        {
            holyStrikeButton.transform.DOKill();
            holyStrikeButton.transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.InOutFlash);

            holyStrikeReadyContainer.SetActive(false);
            holyStrikeTimerContainer.SetActive(true);
        }
        /// <summary>
        /// Shows the marker unless the inventory has already been checked.
        /// </summary>
        private void NewItemInTheInventory() => inventoryAttention.SetActive(!PlayerData.DataInventory.IsInventoryChecked);
    }
}
