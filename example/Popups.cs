/*
 * Builds the Game scene's popup system: three list-item prefabs, ten popup prefabs and the objects
 * that hold them. Popup<T> creates each popup as a root prefab whose first child is a Window
 * holding a title and a Close button wired to PressNo. Window(popup) later reaches that child by
 * index, so the extra texts, images and buttons of a popup land inside it. BuildPopups then puts
 * every popup prefab into a DataBaseOfPopups. It chains that database into a PopupsManager, and
 * the manager into the returned GameScenePopupController.
 */
using Game.Units;
using UI.Elements;
using UI.Popups.Controllers;
using UI.Popups.Core;
using UI.Popups.GameScenePopups;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The popup layer of the Game scene and its popup prefabs, each with its window, texts, items and
    /// buttons wired to the popup's own methods.
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// Creates the holder object and the layer on the canvas, then the item prefabs, then the
        /// popups that take those item prefabs. Each Set call returns its component, so the fields
        /// of one object chain on one statement. The heroFaces, swords and enemies databases are
        /// shared with the world and button code that BuildGame builds.
        /// </summary>
        private static GameScenePopupController BuildPopups(Transform canvas, DataBaseOfUnits heroFaces, DataBaseOfUnits swords, DataBaseOfUnits enemies)
        {
            // This node only carries the database, manager and controller components; popups are
            // not placed under it.
            var popupsObject = UiNode("Popups", canvas);
            // The layer is handed to PopupsManager as popupsParent below, and is sized to a full
            // 1080x1920 portrait screen.
            var layer = (RectTransform) UiNode("PopupLayer", canvas).transform;
            layer.sizeDelta = new Vector2(1080, 1920);

            var storeItem = Prefab(UiNode("StoreItem", null)).AddComponent<StoreItem>();
            // The Button is kept in a local because the store item's buyButton field takes the
            // BuyButton component added to the same object, not the Button itself.
            var buy = ButtonNode("Buy", storeItem.transform, "Buy");
            storeItem.Set("face", ImageNode("Face", storeItem.transform, null))
                .Set("level", TextNode("Level", storeItem.transform, ""))
                .Set("price", TextNode("Price", storeItem.transform, ""))
                .Set("buyButton", buy.gameObject.AddComponent<BuyButton>());

            var swordItem = Prefab(UiNode("InventoryItem", null)).AddComponent<InventoryItem>();
            swordItem.Set("swordImage", ImageNode("Sword", swordItem.transform, null))
                .Set("swordName", TextNode("Name", swordItem.transform, ""))
                .Set("damage", TextNode("Damage", swordItem.transform, ""))
                .Set("criticalChance", TextNode("Critical", swordItem.transform, ""))
                .Set("effect", TextNode("Effect", swordItem.transform, ""))
                .Set("equippedMarker", Hidden(TextNode("Equipped", swordItem.transform, "EQUIPPED").gameObject))
                .Set("equipButton", ButtonNode("Equip", swordItem.transform, "Equip"));

            var upgradeLine = Prefab(UiNode("UpgradeLine", null)).AddComponent<UpgradeLine>();
            upgradeLine.Set("upgradeName", TextNode("Name", upgradeLine.transform, ""))
                .Set("level", TextNode("Level", upgradeLine.transform, ""))
                .Set("value", TextNode("Value", upgradeLine.transform, ""))
                .Set("price", TextNode("Price", upgradeLine.transform, ""))
                .Set("buyButton", ButtonNode("Buy", upgradeLine.transform, "Buy"));

            // Store and inventory receive their item prefab plus the Window child as content, so
            // the items they create sit inside the window.
            var store = Popup<StorePopup>("StorePopup", "Heroes");
            store.Set("heroFaces", heroFaces).Set("itemPrefab", storeItem).Set("content", Window(store));
            var inventory = Popup<InventoryPopup>("InventoryPopup", "Inventory");
            inventory.Set("swordSprites", swords).Set("itemPrefab", swordItem).Set("content", Window(inventory));
            var upgrades = Popup<UpgradesPopup>("UpgradesPopup", "Upgrades");
            upgrades.Set("linePrefab", upgradeLine).Set("content", Window(upgrades));
            // Window is called once for each node here and returns the same first child each time,
            // so the timer, button and image share one window.
            var blacksmith = Popup<BlacksmithPopup>("BlacksmithPopup", "Blacksmith: a gift every 4 hours");
            blacksmith.Set("timer", TextNode("Timer", Window(blacksmith), ""))
                .Set("takeButton", ButtonNode("Take", Window(blacksmith), "Take the sword"))
                .Set("swordSprites", swords)
                .Set("newSword", ImageNode("NewSword", Window(blacksmith), null));
            var startCollect = Popup<StartCollectPopup>("StartCollectPopup", "While you were away");
            startCollect.Set("coinsText", TextNode("Coins", Window(startCollect), ""));
            // Collect goes to PressYes, while the Close button that Popup<T> adds goes to PressNo.
            // This popup therefore has both outcomes on screen.
            Wire(ButtonNode("Collect", Window(startCollect), "Collect"), startCollect.PressYes);
            var newHero = Popup<NewHeroPopup>("NewHeroPopup", "New hero!");
            newHero.Set("heroFaces", heroFaces).Set("face", ImageNode("Face", Window(newHero), null)).Set("level", TextNode("Level", Window(newHero), ""));
            var levelUp = Popup<PlayerLevelUpPopup>("PlayerLevelUpPopup", "Level up!");
            levelUp.Set("level", TextNode("Level", Window(levelUp), ""));
            var enemyDefeat = Popup<EnemyDefeatPopup>("EnemyDefeatPopup", "Enemy defeated!");
            enemyDefeat.Set("enemyFaces", enemies).Set("face", ImageNode("Face", Window(enemyDefeat), null)).Set("level", TextNode("Level", Window(enemyDefeat), ""));
            var newLocation = Popup<NewLocationPopup>("NewLocationPopup", "New floor!");
            newLocation.Set("location", TextNode("Location", Window(newLocation), ""));
            // Only the title and Close button are set on this popup; it has no fields of its own.
            var discord = Popup<DiscordPopup>("DiscordPopup", "Join our community to share your tower and your heroes!");

            // Each key is a field name of the database. All ten popups built above are registered,
            // each under its own field.
            var database = popupsObject.AddComponent<DataBaseOfPopups>()
                .Set("startCollectPopupPrefab", startCollect)
                .Set("newHeroPopupPrefab", newHero)
                .Set("playerLevelUpPrefab", levelUp)
                .Set("storePopup", store)
                .Set("discordPopup", discord)
                .Set("enemyDefeatPopup", enemyDefeat)
                .Set("newLocationPopup", newLocation)
                .Set("inventoryPopup", inventory)
                .Set("upgradesPopup", upgrades)
                .Set("blacksmithPopup", blacksmith);
            // The database must exist before the manager and the manager before the controller,
            // because each Set takes the previous object.
            var manager = popupsObject.AddComponent<PopupsManager>().Set("popupsParent", layer).Set("dataBaseOfPopups", database);
            return popupsObject.AddComponent<GameScenePopupController>().Set("popupsManager", manager);
        }

        /// <summary>
        /// A popup prefab: its window with a title and a close button (PressNo).
        /// </summary>
        private static T Popup<T>(string name, string title) where T : BasePopup
        {
            // A null parent makes the popup a root object, so it is a standalone prefab and not
            // part of the canvas.
            var popup = Prefab(UiNode(name, null)).AddComponent<T>();
            var window = UiNode("Window", popup.transform);
            // UiNode gives the window a RectTransform, so its transform fits this field name.
            popup.Set("PopupWindowRectTransform", window.transform);
            TextNode("Title", window.transform, title);
            // The Close button sits inside the window, and PressNo must be a parameterless void
            // method to convert to the click action.
            Wire(ButtonNode("Close", window.transform, "Close"), popup.PressNo);
            return popup;
        }

        /// <summary>
        /// Takes the first child, which is the Window made by Popup&lt;T&gt; before anything else
        /// is added. Adding another child to a popup ahead of the Window would send every Window
        /// call to the wrong node.
        /// </summary>
        private static Transform Window(Component popup) => popup.transform.GetChild(0);
    }
}
