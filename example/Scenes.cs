/*
 * Builds the two scenes the host can load: Init with its startup script, and Game with its world,
 * canvas UI, popups, tutorial and controllers. BuildGame builds the parts in dependency order and
 * passes each finished component into the Set calls of those that need it. Some are handed back
 * through out parameters, such as the party, enemy side, loot chest, tavern cells and buttons. The
 * helpers at the end create plain, UI, sprite, image, text and button nodes and mark prefabs. They
 * also hand out placeholder sprites from a cache keyed by name, so two requests for one name
 * return the same Sprite.
 */
using System.Collections.Generic;
using System.Linq;
using CoreScripts.DataBasesScripts.Heroes;
using Game.Battle;
using Game.Battle.FX;
using Game.Controllers;
using Game.Tavern;
using Game.Tavern.InteractiveLogics;
using Game.Tower;
using Game.Tower.SkyObjects;
using Game.Units;
using Game.Units.Heroes;
using InitScene;
using Tools;
using Tools.InputModule;
using Tutorial;
using Tutorial.Other;
using Tutorial.Scenarios;
using UI;
using UI.GameUI;
using UI.Popups.Controllers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the Init and Game scenes as the Unity project's scene assets hold them: the objects, their
    /// serialized fields, the prefabs, the button wiring and blank placeholder art.
    /// </summary>
    internal static partial class Scenes
    {
        /// <summary>
        /// Sprite cache keyed by art name. For example, "eyes-open" is asked for both by the Eyes
        /// image and in the eyesSprites array, and both get the same Sprite object.
        /// </summary>
        private static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

        /// <summary>
        /// Maps scene names to their builders; EngineHost.LoadScene("Init") in Program looks up the
        /// first of these.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("Init", BuildInit);
            EngineHost.RegisterScene("Game", BuildGame);
        }

        private static void BuildInit()
        {
            Node("InitScene").AddComponent<InitSceneScript>().Set("amplitudeId", "example-amplitude-id");
            Node("BackPressHandler").AddComponent<BackPressHandler>();
        }

        /// <summary>
        /// The order matters: the battle is built before the merge controller so the party exists,
        /// and the buttons need the battle for the holy strike. The tutorial needs almost
        /// everything, so it comes near the end. MainGameController is created last because it
        /// refers to all the main controllers.
        /// </summary>
        private static void BuildGame()
        {
            // The camera sits at z = -10, in front of the world nodes, which are all placed at z =
            // 0.
            var camera = Node("MainCamera", null, 0, 0, -10).AddComponent<Camera>();
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            var eventSystem = Node("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var inputModule = eventSystem.AddComponent<MyStandaloneInputModule>();
            // Eight skins, ids 0 to 7, the same count as the eight hero faces built next.
            Node("HeroSkinsDB").AddComponent<HeroSkinsDB>().Set("skins", Enumerable.Range(0, 8).Select(Skin).ToArray());
            var heroFaces = Database("HeroFaces", "hero-face", 8);
            var swords = Database("Swords", "sword", 20);
            var enemies = Database("Enemies", "enemy", 10);

            var world = Node("World");
            var ripples = Node("Ripples", world.transform);
            world.AddComponent<PlayerTapController>()
                .Set("playerTapObjectsParent", ripples.transform)
                .Set("wavePrefab", Prefab(SpriteNode("Ripple", null, "ripple")));

            var pool = Node("UnitPool", world.transform).AddComponent<PoolOfUnits>();
            // Three unit prefabs in order: hero, crate, enemy.
            pool.Set("parentOfUnits", pool.transform)
                .Set("prefabsOfUnits", new Unit[] { HeroPrefab(swords), CratePrefab(), EnemyPrefab(enemies) });

            var tower = BuildTower(world.transform);
            var battle = BuildBattle(world.transform, tower, swords, out var party, out var enemySide, out var lootChest);
            var merge = Node("Merge", world.transform).AddComponent<MergeController>()
                .Set("partyController", party)
                .Set("mergeParticles", Prefab(Node("MergeParticles")).AddComponent<ParticleSystem>());
            var tavern = BuildTavern(world.transform, out var cells);

            // The canvas is placed at (540, 960), the centre of the 1080x1920 layer used by the
            // popups.
            var canvas = UiNode("Canvas", null, 540, 960);
            var buttons = BuildButtons(canvas.transform, heroFaces, battle, out var quickBuy, out var heroStore, out var inventory);
            // The chest is created by BuildBattle, but its inventory button only exists after
            // BuildButtons, so this field is filled here.
            lootChest.Set("inventoryButton", inventory.transform);
            var popups = BuildPopups(canvas.transform, heroFaces, swords, enemies);
            var ui = Node("UI", canvas.transform);
            var uiManager = ui.AddComponent<GameSceneUIManager>()
                .Set("playerInfoBar", BuildPlayerBar(canvas.transform))
                .Set("mainGameButtons", buttons)
                .Set("battleInfoBar", BuildBattleBar(canvas.transform));
            var uiController = ui.AddComponent<GameSceneUIController>()
                .Set("gameSceneUI", uiManager)
                .Set("gameScenePopupController", popups);
            Wire(heroStore, popups.OpenStorePopup);
            Wire(inventory, popups.OpenInventoryPopup);
            // BuildButtons does not return the upgrades and blacksmith buttons, so they are looked
            // up by name under the bar. Child throws if the name is missing.
            Wire(Child(buttons, "UpgradesButton").GetComponent<Button>(), popups.OpenUpgradesPopup);
            Wire(Child(buttons, "BlacksmithButton").GetComponent<Button>(), popups.OpenBlacksmithPopup);

            var tutorial = BuildTutorial(canvas.transform, inputModule, battle, enemySide, party, tavern, cells, quickBuy, heroStore, inventory, popups);
            var gameController = Node("GameController").AddComponent<GameController>();
            Node("Game").AddComponent<MainGameController>()
                .Set("notificationIcoTexture2D", new Texture2D(64, 64) { name = "notification-icon" })
                .Set("poolOfUnits", pool)
                .Set("mergeController", merge)
                .Set("tavernController", tavern)
                .Set("battleController", battle)
                .Set("gameSceneUIController", uiController)
                .Set("gameController", gameController)
                .Set("tutorialController", tutorial);
        }

        #region World

        /// <summary>
        /// Builds the floor prefab (shadow, background, number plate with its text), a cloud prefab
        /// and its sky pool, then the TowerController that takes them. The tower moves floors by
        /// shiftStep, three units down.
        /// </summary>
        private static TowerController BuildTower(Transform world)
        {
            var towerObject = Node("Tower", world, 0, 0.6f);
            var floorPrefab = Prefab(Node("Floor")).AddComponent<TowerFloor>();
            var shadow = Node("Shadow", floorPrefab.transform).AddComponent<TowerShadow>();
            // The shadow is given a 0.8 maxAlpha and a starting alpha of 1.
            shadow.Set("shadow", SpriteNode("ShadowSprite", shadow.transform, "floor-shadow")).Set("maxAlpha", 0.8f).Set("alpha", 1f);
            var plate = SpriteNode("NumberPlate", floorPrefab.transform, "floor-plate", -2f, 1.2f);
            floorPrefab.Set("floorShadow", shadow)
                .Set("floorBackground", SpriteNode("Background", floorPrefab.transform, null))
                .Set("floorTable", plate)
                .Set("floorNumberText", Node("Number", plate.transform).AddComponent<TextMesh>());

            var cloud = Prefab(Node("Cloud")).AddComponent<CloudSkyObject>();
            cloud.Set("cloudRenderer", SpriteNode("CloudSprite", cloud.transform, "cloud"))
                .Set("skyColor", new Color(0.6f, 0.8f, 1f))
                .Set("TimeMovingMin", 20f)
                .Set("TimeMovingMax", 40f);
            var sky = Node("Sky", world, 0, 0).AddComponent<PoolOfSkyObjects>();
            sky.Set("parentOfSkyObjects", sky.transform).Set("prefabsOfSkyObjects", new SkyObject[] { cloud });

            var tower = towerObject.AddComponent<TowerController>();
            return tower.Set("floorPrefab", floorPrefab)
                .Set("floorsCotainer", Node("Floors", towerObject.transform).transform)
                .Set("shiftStep", new Vector3(0, -3, 0))
                .Set("floorDesigner", towerObject.AddComponent<TowerFloorDesigner>().Set("floorBackgrounds", new[] { Art("floor-citadel"), Art("floor-hall") }))
                .Set("clouds", sky);
        }

        /// <summary>
        /// Returns the BattleController and hands out the party, the enemy side and the loot chest,
        /// which BuildGame needs for the merge controller, the buttons and the tutorial.
        /// </summary>
        private static BattleController BuildBattle(Transform world, TowerController tower, DataBaseOfUnits swords,
            out PartyController party, out EnemyController enemySide, out LootChest lootChest)
        {
            var battleObject = Node("Battle", world, 0, 1.4f);
            party = Node("Party", battleObject.transform, -1.4f, 0).AddComponent<PartyController>();
            var slots = new Transform[10];
            var shadows = new SpriteRenderer[10];
            for (int i = 0; i < slots.Length; i++)
            {
                // Ten slots in two rows of five. x = (i % 5) * 0.3 and y = -(i / 5) * 0.4, so slot
                // 7 sits at (0.6, -0.4).
                slots[i] = Node("Slot" + i, party.transform, (i % 5) * 0.3f, -(i / 5) * 0.4f).transform;
                shadows[i] = SpriteNode("Shadow", slots[i], "hero-shadow", 0, -0.3f);
            }
            party.Set("partyPositions", slots).Set("partyShadows", shadows);
            enemySide = Node("EnemySide", battleObject.transform, 1.4f, 0.2f).AddComponent<EnemyController>();
            enemySide.Set("enemyPosition", Node("EnemyPosition", enemySide.transform).transform);

            var chestObject = Node("LootChest", battleObject.transform, 0, 0.5f);
            // The chest is tagged Tappable, the only object in this file given that tag.
            chestObject.tag = "Tappable";
            lootChest = chestObject.AddComponent<LootChest>()
                .Set("chestRenderer", chestObject.AddComponent<SpriteRenderer>())
                .Set("chestAudio", SoundName.LootChest)
                .Set("chestSprites", new[] { Art("chest-closed"), Art("chest-open") })
                .Set("swordsDB", swords)
                .Set("sword", SpriteNode("LootSword", battleObject.transform, null));
            // The chest is deactivated only after its components and fields are set, so it starts
            // hidden.
            chestObject.SetActive(false);

            var fx = Node("BattleFX", battleObject.transform).AddComponent<BattleFXPool>();
            var holyObject = Node("HolyStrike", battleObject.transform);
            var holyStrike = holyObject.AddComponent<HolyStrike>()
                .Set("darkOverlay", Hidden(SpriteNode("DarkOverlay", holyObject.transform, "dark-overlay").gameObject))
                .Set("godLight", Hidden(SpriteNode("GodLight", holyObject.transform, "god-light").gameObject))
                .Set("ring", SpriteNode("Ring", holyObject.transform, "holy-ring"))
                .Set("particleEmitter", Hidden(Node("HolyParticles", holyObject.transform)))
                .Set("dissolveMaterial", new Material("Dissolve"))
                .Set("holyStrikeSound", SoundName.HolyStrike);
            // The Ring renderer is passed to Set as a component and then hidden by name, because
            // Hidden takes a GameObject and returns that GameObject instead of the renderer.
            Hidden(Child(holyObject, "Ring"));
            fx.Set("fxContainer", fx.transform)
                .Set("moneyEffectPrefab", TextEffectPrefab("MoneyText"))
                .Set("damageEffectPrefab", TextEffectPrefab("DamageText"))
                .Set("criticalEffectPrefab", TextEffectPrefab("CriticalText"))
                .Set("healEffectPrefab", TextEffectPrefab("HealText"))
                .Set("holyStrike", holyStrike);

            // The win and lose texts start inactive; see ResultText.
            return battleObject.AddComponent<BattleController>()
                .Set("towerController", tower)
                .Set("loseText", ResultText(battleObject.transform, "LoseText", "DEFEAT"))
                .Set("winText", ResultText(battleObject.transform, "WinText", "VICTORY"))
                .Set("lootChest", lootChest)
                .Set("fxPool", fx);
        }

        /// <summary>
        /// Creates one cell prefab and twelve clones of it, named Cell0 to Cell11. The list is
        /// handed out because the tutorial's merge scenario uses cells 1 and 2.
        /// </summary>
        private static TavernController BuildTavern(Transform world, out List<TavernCell> cells)
        {
            var cellPrefab = Prefab(Node("Cell")).AddComponent<TavernCell>();
            SpriteNode("Table", cellPrefab.transform, "tavern-table");
            cellPrefab.Set("interactiveLogicOfTavernCell", cellPrefab.gameObject.AddComponent<TavernCellInteractiveLogicWrapper>())
                .Set("placeForItem", Node("Place", cellPrefab.transform, 0, 0.1f).transform)
                .Set("beer", SpriteNode("Beer", cellPrefab.transform, "beer", 0.35f, 0.1f).gameObject)
                .Set("reservedItem", Hidden(SpriteNode("Reserved", cellPrefab.transform, "reserved-marker", 0, 0.45f).gameObject));
            // The collider is added before the cloning loop, so every clone carries it.
            cellPrefab.gameObject.AddComponent<BoxCollider2D>();

            var tavernObject = Node("Tavern", world);
            var parent = Node("Cells", tavernObject.transform).transform;
            cells = new List<TavernCell>();
            for (int i = 0; i < 12; i++)
            {
                var cell = Object.Instantiate(cellPrefab, parent);
                cell.name = "Cell" + i;
                cells.Add(cell);
            }
            return tavernObject.AddComponent<TavernController>()
                .Set("prefabOfTavernCell", cellPrefab)
                .Set("parentOfTavernCells", parent)
                .Set("tavernCells", cells);
        }

        /// <summary>
        /// The hero prefab has an Animator, a skin with nine sprite parts, a sword with blade and
        /// glow, and a shield with a level text.
        /// </summary>
        private static UnitHero HeroPrefab(DataBaseOfUnits swords)
        {
            var hero = Prefab(Node("Hero")).AddComponent<UnitHero>();
            hero.gameObject.AddComponent<Animator>();
            var skin = Node("Skin", hero.transform).AddComponent<HeroSkin>();
            skin.Set("level", Node("SkinLevel", skin.transform).AddComponent<TextMesh>());
            foreach (var part in new[] { "head", "body", "leftArm", "leftHand", "leftLeg", "rightArm", "rightHand", "rightLeg", "face" })
            {
                // Node names get a capital first letter while the field keeps the part name; for
                // example "leftArm" makes a node LeftArm stored in the field leftArm.
                skin.Set(part, SpriteNode(char.ToUpper(part[0]) + part.Substring(1), skin.transform, null));
            }
            var sword = Node("Sword", hero.transform).AddComponent<HeroSword>();
            sword.Set("weaponDB", swords)
                .Set("sword", SpriteNode("Blade", sword.transform, null))
                .Set("fx", SpriteNode("Glow", sword.transform, "sword-glow"));
            var shield = SpriteNode("Shield", hero.transform, "shield", 0.3f, -0.4f);
            return hero.Set("skin", skin)
                .Set("sword", sword)
                .Set("shieldText", Node("ShieldLevel", shield.transform).AddComponent<TextMesh>())
                .Set("shield", shield)
                .Set("hitSound", SoundName.UnitHero);
        }

        private static HeroCrate CratePrefab()
        {
            var crate = Prefab(Node("Crate")).AddComponent<HeroCrate>();
            SpriteNode("Box", crate.transform, "crate");
            return crate;
        }

        private static UnitEnemy EnemyPrefab(DataBaseOfUnits enemies)
        {
            var enemy = Prefab(Node("Enemy")).AddComponent<UnitEnemy>();
            enemy.gameObject.AddComponent<BoxCollider2D>();
            // The health bar sits 1.2 above the enemy, and the hidden BOSS text above it at 1.5.
            var bar = Node("HealthBar", enemy.transform, 0, 1.2f).AddComponent<UnitHealthHud>();
            bar.Set("hud", SpriteNode("Fill", bar.transform, "health-fill").transform)
                .Set("hudText", Node("Value", bar.transform).AddComponent<TMPro.TextMeshPro>());
            var boss = Node("BossText", enemy.transform, 0, 1.5f);
            boss.AddComponent<TextMesh>().text = "BOSS";
            return enemy.Set("bossText", Hidden(boss))
                .Set("skin", SpriteNode("Skin", enemy.transform, null))
                .Set("healthHud", bar)
                .Set("databaseOfEnemies", enemies);
        }

        /// <summary>
        /// Each effect's renderer group starts inactive, so prefab copies start invisible.
        /// </summary>
        private static TextEffect TextEffectPrefab(string name)
        {
            var effect = Prefab(Node(name)).AddComponent<TextEffect>();
            var group = Node("Group", effect.transform).AddComponent<RendererGroup>();
            group.gameObject.SetActive(false);
            return effect.Set("group", group).Set("effectText", Node("Text", group.transform).AddComponent<TMPro.TextMeshPro>());
        }

        private static RendererGroup ResultText(Transform parent, string name, string text)
        {
            var group = Node(name, parent, 0, 1f).AddComponent<RendererGroup>();
            Node("Text", group.transform).AddComponent<TextMesh>().text = text;
            group.gameObject.SetActive(false);
            return group;
        }

        /// <summary>
        /// The left and right arm, hand and leg get the same sprite names, so with the cache both
        /// sides share one Sprite. The face has two states, open and blink.
        /// </summary>
        private static HeroSkinDBItem Skin(int id)
        {
            return new HeroSkinDBItem
            {
                Head = Art($"hero{id}-head"), Body = Art($"hero{id}-body"),
                LeftArm = Art($"hero{id}-arm"), LeftHand = Art($"hero{id}-hand"), LeftLeg = Art($"hero{id}-leg"),
                RightArm = Art($"hero{id}-arm"), RightHand = Art($"hero{id}-hand"), RightLeg = Art($"hero{id}-leg"),
                StatesOfFace = new[] { Art($"hero{id}-face"), Art($"hero{id}-face-blink") }
            };
        }

        #endregion

        #region UI

        /// <summary>
        /// Lays out the bottom bar at y = -800 with buttons at x = -400, -200, 0, 200 and 400, and
        /// the upgrades button raised to (-300, 150). The quick-buy button, the heroes store button
        /// and the inventory button are handed out for the tutorial and for the wiring.
        /// </summary>
        private static MainGameButtons BuildButtons(Transform canvas, DataBaseOfUnits heroFaces, BattleController battle,
            out GameObject quickBuy, out Button heroStore, out Button inventory)
        {
            var bar = UiNode("Buttons", canvas, 0, -800);
            var buttons = bar.AddComponent<MainGameButtons>();
            heroStore = ButtonNode("HeroStoreButton", bar.transform, "Heroes", -400);
            heroStore.gameObject.AddComponent<UsersPathElement>();
            inventory = ButtonNode("InventoryButton", bar.transform, "Inventory", -200);
            var attention = Hidden(ImageNode("Attention", inventory.transform, "attention").gameObject);

            // A null label means no Label child, so this button's children are only Eyes, Face and
            // Price.
            var buyHero = ButtonNode("QuickBuyButton", bar.transform, null, 0);
            quickBuy = buyHero.gameObject;
            var eyes = ImageNode("Eyes", buyHero.transform, "eyes-open");
            var press = buyHero.gameObject.AddComponent<QuickBuyButton>()
                .Set("eyesImage", eyes)
                .Set("eyesSprites", new[] { Art("eyes-open"), Art("eyes-closed") });
            // Two listeners go on one button: OnPressed is added before TryBuyHero, and UnityEvent
            // calls them in the order added.
            Wire(buyHero, press.OnPressed);
            Wire(buyHero, buttons.TryBuyHero);

            var holyStrike = ButtonNode("HolyStrikeButton", bar.transform, "Holy strike", 200);
            // The holy strike button both triggers the battle's strike and tells the button bar
            // about the press.
            Wire(holyStrike, battle.HolyStrike);
            Wire(holyStrike, buttons.PressHolyStrike);
            var blacksmith = ButtonNode("BlacksmithButton", bar.transform, "Blacksmith", 400);
            return buttons.Set("heroesStoreButton", heroStore)
                .Set("upgradesButton", ButtonNode("UpgradesButton", bar.transform, "Upgrades", -300, 150))
                .Set("inventoryButtons", inventory)
                .Set("inventoryAttention", attention)
                .Set("buyHeroButton", buyHero)
                .Set("unitsDB", heroFaces)
                .Set("faceOfHero", ImageNode("Face", buyHero.transform, null))
                .Set("priceOfHero", TextNode("Price", buyHero.transform, ""))
                .Set("holyStrikeButton", holyStrike)
                .Set("holyStrikeTimer", TextNode("Time", UiNode("Timer", holyStrike.transform).transform, ""))
                .Set("holyStrikeTimerContainer", Child(holyStrike.gameObject, "Timer"))
                .Set("holyStrikeReadyContainer", Hidden(TextNode("Ready", holyStrike.transform, "READY").gameObject))
                .Set("blacksmithButton", blacksmith)
                .Set("blacksmithTimer", TextNode("Time", UiNode("Timer", blacksmith.transform).transform, ""))
                .Set("blacksmithTimerContainer", Child(blacksmith.gameObject, "Timer"))
                .Set("blacksmithReadyContainer", Hidden(TextNode("Ready", blacksmith.transform, "READY").gameObject));
        }

        /// <summary>
        /// The player bar sits at y = 900, with coins at x = -300 and coins per second at x = 300.
        /// </summary>
        private static PlayerInfoBar BuildPlayerBar(Transform canvas)
        {
            var bar = UiNode("PlayerBar", canvas, 0, 900).AddComponent<PlayerInfoBar>();
            var coinsPerSecond = InfoNode("CoinsPerSecond", bar.transform, 300);
            coinsPerSecond.gameObject.AddComponent<UsersPathElement>();
            return bar.Set("coins", InfoNode("Coins", bar.transform, -300)).Set("coinsPerSecond", coinsPerSecond);
        }

        private static BattleInfoBar BuildBattleBar(Transform canvas)
        {
            var bar = UiNode("BattleBar", canvas, 0, 820).AddComponent<BattleInfoBar>();
            return bar.Set("partyFill", InfoNode("Party", bar.transform, 0));
        }

        /// <summary>
        /// Builds the tutorial hand, hidden at start, and eight scenario objects under Tutorial.
        /// Each scenario gets the hand plus the scene objects it points at; the controller gets the
        /// input module and the hand.
        /// </summary>
        private static TutorialController BuildTutorial(Transform canvas, MyStandaloneInputModule inputModule, BattleController battle,
            EnemyController enemySide, PartyController party, TavernController tavern, List<TavernCell> cells, GameObject quickBuy,
            Button heroStore, Button inventory, GameScenePopupController popups)
        {
            var handObject = UiNode("TutorialHand", canvas);
            var hand = handObject.AddComponent<TutorialHand>()
                .Set("simpleHandTransform", ImageNode("Hand", handObject.transform, "hand").transform)
                .Set("clickHandGameObject", ImageNode("HandPressed", handObject.transform, "hand-pressed").gameObject);
            handObject.SetActive(false);

            var tutorialObject = Node("Tutorial");
            Scenario<TapTutorial>(tutorialObject, hand).Set("battleController", battle).Set("enemyController", enemySide);
            Scenario<SendToBattleScenario>(tutorialObject, hand).Set("tavern", tavern).Set("partyPlace", party.transform).Set("battleController", battle);
            Scenario<BuyHeroScenario>(tutorialObject, hand).Set("QuickBuyHeroButton", quickBuy);
            Scenario<BuyHeroTwoTimesScenario>(tutorialObject, hand).Set("QuickBuyHeroButton", quickBuy);
            Scenario<MergeHeroScenario>(tutorialObject, hand).Set("cell1", cells[1]).Set("cell2", cells[2]);
            Scenario<RevertHeroScenario>(tutorialObject, hand).Set("tavernController", tavern);
            Scenario<InventoryScenario>(tutorialObject, hand).Set("inventoryStoreButton", inventory.gameObject).Set("gameScenePopupController", popups);
            Scenario<HeroStoreScenario>(tutorialObject, hand).Set("HeroStoreButton", heroStore.gameObject).Set("gameScenePopupController", popups);
            return tutorialObject.AddComponent<TutorialController>().Set("inputModule", inputModule).Set("tutorialHand", hand);
        }

        private static T Scenario<T>(GameObject tutorial, TutorialHand hand) where T : BaseTutorialScenario
        {
            // Each scenario node is named after its type, such as TapTutorial.
            return Node(typeof(T).Name, tutorial.transform).AddComponent<T>().Set("tutorialHand", hand);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Parenting with worldPositionStays false, then setting localPosition, makes x, y and z
        /// relative to the parent. With no parent they are world coordinates.
        /// </summary>
        private static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var node = new GameObject(name);
            if (parent != null) node.transform.SetParent(parent, false);
            node.transform.localPosition = new Vector3(x, y, z);
            return node;
        }

        private static GameObject UiNode(string name, Transform parent, float x = 0, float y = 0)
        {
            // Creating the node with a RectTransform from the start is what lets later code cast
            // UiNode transforms to RectTransform.
            var node = new GameObject(name, typeof(RectTransform));
            if (parent != null) node.transform.SetParent(parent, false);
            node.transform.localPosition = new Vector3(x, y, 0);
            return node;
        }

        private static GameObject Prefab(GameObject node) => EngineHost.Prefab(node);

        /// <summary>
        /// Marks the component's object as a prefab but returns the typed component, so Set calls
        /// can keep chaining on it.
        /// </summary>
        private static T Prefab<T>(T component) where T : Component
        {
            EngineHost.Prefab(component.gameObject);
            return component;
        }

        private static GameObject Hidden(GameObject node)
        {
            node.SetActive(false);
            return node;
        }

        private static GameObject Child(Component parent, string name) => Child(parent.gameObject, name);

        /// <summary>
        /// Returns the first node named name in EngineHost.Tree(parent). First throws
        /// InvalidOperationException when no node matches.
        /// </summary>
        private static GameObject Child(GameObject parent, string name) =>
            EngineHost.Tree(parent).First(go => go.name == name);

        internal static Sprite Art(string name)
        {
            // A null name gives no sprite, which is how SpriteNode and ImageNode leave an image
            // empty.
            if (name == null) return null;
            if (!art.TryGetValue(name, out var sprite)) art[name] = sprite = Sprite.Placeholder(name);
            return sprite;
        }

        private static SpriteRenderer SpriteNode(string name, Transform parent, string sprite, float x = 0, float y = 0)
        {
            var spriteRenderer = Node(name, parent, x, y).AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = Art(sprite);
            return spriteRenderer;
        }

        private static DataBaseOfUnits Database(string name, string prefix, int count)
        {
            // Makes count sprites named prefix-index; for example ("Swords", "sword", 20) gives
            // sword-0 to sword-19.
            return Node(name).AddComponent<DataBaseOfUnits>().Set("db", Enumerable.Range(0, count).Select(i => Art($"{prefix}-{i}")).ToArray());
        }

        private static Image ImageNode(string name, Transform parent, string sprite)
        {
            var image = UiNode(name, parent).AddComponent<Image>();
            image.sprite = Art(sprite);
            return image;
        }

        private static Text TextNode(string name, Transform parent, string text, float x = 0, float y = 0)
        {
            var label = UiNode(name, parent, x, y).AddComponent<Text>();
            label.text = text;
            return label;
        }

        private static Button ButtonNode(string name, Transform parent, string label, float x = 0, float y = 0)
        {
            var button = UiNode(name, parent, x, y).AddComponent<Button>();
            if (label != null) TextNode("Label", button.transform, label);
            return button;
        }

        private static InfoBlock InfoNode(string name, Transform parent, float x)
        {
            var block = UiNode(name, parent, x).AddComponent<InfoBlock>();
            return block.Set("ValueText", TextNode("Value", block.transform, ""));
        }

        /// <summary>
        /// Adds to the button's existing listeners and never replaces them; the click runs every
        /// action in the order wired.
        /// </summary>
        private static void Wire(Button button, UnityAction click) => button.onClick.AddListener(click);

        #endregion
    }
}
