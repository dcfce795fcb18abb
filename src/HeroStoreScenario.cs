/*
 * Guides the player to the hero store once the first boss is killed, no tutorial is active and no
 * popup is open. A chain of one-shot handlers carries the flow, each unsubscribing itself and
 * subscribing the next. The chain runs from a popup-count change (the store tap), to the
 * controller's active-popup change, to the StorePopup's opened event, and ends with a tavern
 * refresh that finishes the tutorial. The popup and storeItem fields hold the objects between
 * steps.
 */
using CoreScripts.PlayerData;
using DG.Tweening;
using Tutorial;
using Tutorial.Enums;
using Tutorial.Scenarios;
using UI.Elements;
using UI.Popups.Controllers;
using UI.Popups.Core;
using UI.Popups.GameScenePopups;
using UnityEngine;

public class HeroStoreScenario : BaseTutorialScenario
{
    [SerializeField] private GameObject HeroStoreButton;
    [SerializeField] private GameScenePopupController gameScenePopupController;

    private StorePopup popup;
    private StoreItem storeItem;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.HeroStore;

    public override bool TryToActivateTutorialScenario()
    {
        // The delayed check handles the case where the conditions already hold and no popup-count
        // change will arrive to trigger one.
        DOVirtual.DelayedCall(0.2f, () => WaitAMoment());
        
        BasePopup.NumberOfPopupsChangedEvent += CheckConditionsForStart;

        return false;
    }
    
    public void WaitAMoment()
    {
        CheckConditionsForStart();
    }

    /// <summary>
    /// Only a count of zero leads to a check, so the pointer never appears while a popup is still
    /// open.
    /// </summary>
    private void CheckConditionsForStart(int value)
    {
        if (value != 0)
        {
            return;
        }

        CheckConditionsForStart();
    }
    
    private void CheckConditionsForStart()
    {
        if (TutorialController.IsTutorialActive())
        {
            return;
        }
        
        if (BasePopup.GetCountPopups != 0)
        {
            return;
        }

        if (!PlayerData.DataProgress.UsersPathData.IsTheFirstBossKilled)
        {
            return;
        }
        
        // Unsubscribing before the hand is shown stops later popup changes from starting the
        // tutorial a second time.
        BasePopup.NumberOfPopupsChangedEvent -= CheckConditionsForStart;
        
        HeroStoreButton.transform.tag = "Tappable";
        
        tutorialHand.gameObject.SetActive(true);
        tutorialHand.transform.position = Camera.main.WorldToScreenPoint(HeroStoreButton.transform.position);
        tutorialHand.Clicking(-1, 2f);
        
        StartTutorial();
        
        // The next change of the popup count, whatever its value, is taken as the tap on the store
        // button.
        BasePopup.NumberOfPopupsChangedEvent += HeroStoreIsClicked;
    }

    private void HeroStoreIsClicked(int value)
    {
        BasePopup.NumberOfPopupsChangedEvent -= HeroStoreIsClicked;
        
        HeroStoreButton.transform.tag = "Untagged";
        
        tutorialHand.StopClicking();
        
        tutorialHand.gameObject.SetActive(false);

        gameScenePopupController.ChangedCountOfActivePopupEvent += HeroStoreStartOpening;
    }

    private void HeroStoreStartOpening()
    {
        gameScenePopupController.ChangedCountOfActivePopupEvent -= HeroStoreStartOpening;

        popup = gameScenePopupController.GetActivePopup<StorePopup>();
        popup.OpenedEvent += HeroStoreIsOpened;
    }
    
    private void HeroStoreIsOpened()
    {
        popup.OpenedEvent -= HeroStoreIsOpened;
        
        storeItem = popup.GetFirstStoreItem();
        storeItem.GetBuyButton.SetTag("Tappable");
        
        tutorialHand.gameObject.SetActive(true);
        // The buy button's position is used as-is, without the world-to-screen conversion applied
        // to the store button.
        tutorialHand.transform.position = storeItem.GetBuyButton.transform.position;
        tutorialHand.Clicking(-1, 2f);
        
        PlayerData.DataResources.TavernRefreshedEvent += CheckTavern;
    }

    private void CheckTavern()
    {
        PlayerData.DataResources.TavernRefreshedEvent -= CheckTavern;
        
        storeItem.GetBuyButton.SetTag("Untagged");
        
        tutorialHand.StopClicking();
        
        tutorialHand.gameObject.SetActive(false);
        
        FinishTutorial();
    }
}
