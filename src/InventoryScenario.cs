/*
 * Walks the player through equipping an item once the current location id reaches 1 or more. The
 * hand flies in from off-screen to the inventory button and clicks there. A chain of self-removing
 * handlers then follows the popup-count change, the active-popup change, the InventoryPopup's
 * opened event and finally a change of the current sword, which finishes the tutorial.
 */
using CoreScripts.PlayerData;
using DG.Tweening;
using Tutorial.Enums;
using Tutorial.Scenarios;
using UI.Elements;
using UI.Popups.Controllers;
using UI.Popups.Core;
using UI.Popups.GameScenePopups;
using UnityEngine;

public class InventoryScenario : BaseTutorialScenario
{
    [SerializeField] private GameObject inventoryStoreButton;
    [SerializeField] private GameScenePopupController gameScenePopupController;

    private InventoryPopup popup;
    private InventoryItem inventoryItem;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.Inventory;

    public override bool TryToActivateTutorialScenario()
    {
        PlayerData.DataBattle.LocationChangedEvent += CheckConditionsForStart;

        return false;
    }
    
    private void CheckConditionsForStart()
    {
        // Ids below 1 keep the subscription, so the check repeats on every later location change.
        if (PlayerData.DataBattle.GetIdActualLocation < 1)
        {
            return;
        }

        PlayerData.DataBattle.LocationChangedEvent -= CheckConditionsForStart;

        inventoryStoreButton.transform.tag = "Tappable";

        tutorialHand.gameObject.SetActive(true);
        tutorialHand.transform.position = tutorialHand.GetFarPosition();
        // Move converts the button's world position to screen space, and the endless clicking
        // starts only once the hand arrives.
        tutorialHand.Move
        (
            inventoryStoreButton.transform.position,
            1f,
            onComplete: () => tutorialHand.Clicking(-1, 2f)
        );

        StartTutorial();
        
        BasePopup.NumberOfPopupsChangedEvent += InventoryIsClicked;
    }

    private void InventoryIsClicked(int value)
    {
        BasePopup.NumberOfPopupsChangedEvent -= InventoryIsClicked;
        
        inventoryStoreButton.transform.tag = "Untagged";
        
        tutorialHand.StopClicking();
        
        tutorialHand.gameObject.SetActive(false);

        gameScenePopupController.ChangedCountOfActivePopupEvent += InventoryStartOpening;
    }

    private void InventoryStartOpening()
    {
        gameScenePopupController.ChangedCountOfActivePopupEvent -= InventoryStartOpening;

        popup = gameScenePopupController.GetActivePopup<InventoryPopup>();
        popup.OpenedEvent += InventoryIsOpened;
    }
    
    private void InventoryIsOpened()
    {
        popup.OpenedEvent -= InventoryIsOpened;
        
        // The second item is the one pointed at; its equip button stays tagged Tappable until the
        // sword changes.
        inventoryItem = popup.GetSecondItem();
        inventoryItem.GetEquipButton().tag = "Tappable";

        tutorialHand.gameObject.SetActive(true);
        tutorialHand.transform.position = inventoryItem.GetEquipButton().transform.position;
        tutorialHand.Clicking(-1, 2f);
        PlayerData.DataInventory.OnCurrentSwordChanged += CheckSword;
    }

    /// <summary>
    /// Any change of the current sword ends the tutorial, not only equipping the pointed item.
    /// </summary>
    private void CheckSword()
    {
        PlayerData.DataInventory.OnCurrentSwordChanged -= CheckSword;

        inventoryItem.GetEquipButton().tag = "Untagged";

        tutorialHand.StopClicking();
        tutorialHand.gameObject.SetActive(false);
        FinishTutorial();
    }
}
