using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI;
using Assets.Scripts;
using Assets.Scripts.Sound;
using Assets.Scripts.UI;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Data;
using Game.Scripts.Game.Popups;
using Game.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using QuadeVo.AtoB;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static ColorGarden.Play.Kit;

namespace ColorGarden.Play
{
    // The game's two scenes as the Unity editor would hold them: scene 0 (lobby: the start, terms,
    // lobby buttons and the services that live on), scene 1 (the game). Tests build them through
    // Boot or Register.
    public static class Scenes
    {
        public const string VipSubscriptionId = "vip_subscription";

        // Settings assets, shared by both scenes as Unity assets are.
        public static GameResourcesConfig ResourcesConfig { get; private set; }
        public static VipSubscriptionConfig VipConfig { get; private set; }
        public static PurchaseStoreConfig StoreConfig { get; private set; }

        private static Transform _prefabs;

        // A fresh engine world on dataDir: the previous world's objects are destroyed first (so
        // the game's static events let go of them), the saves are read again, the scenes and
        // [RuntimeInitializeOnLoadMethod] methods are run and scene 0 is asked for.
        public static void Boot(string dataDir)
        {
            foreach (GameObject go in Engine.AllGameObjects.Where(g => g.transform.parent == null))
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
            Engine.Reset(dataDir);
            ResetGameStatics();
            Register();
            Engine.RunRuntimeInitializeMethods(typeof(GameManager).Assembly);
            SceneManager.LoadScene(0);
        }

        public static void Register()
        {
            // Game.csproj copies the game data beside the program.
            string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Engine.ResourcesFolders.Contains(resources))
            {
                Engine.ResourcesFolders.Add(resources);
            }
            ResourcesConfig = ScriptableObject.CreateInstance<GameResourcesConfig>();
            VipConfig = ScriptableObject.CreateInstance<VipSubscriptionConfig>();
            StoreConfig = Asset<PurchaseStoreConfig>(
                ("SmallCoinsAmount", 1000L), ("MediumCoinsAmount", 5000L), ("LargeCoinsAmount", 15000L),
                ("SmallPacksAmount", 5), ("MediumPacksAmount", 15), ("LargePacksAmount", 40),
                ("VipSmallCoinsAmount", 2000L), ("VipMediumCoinsAmount", 10000L), ("VipLargeCoinsAmount", 30000L),
                ("VipSmallPacksAmount", 10), ("VipMediumPacksAmount", 30), ("VipLargePacksAmount", 80));
            Engine.RegisterResource(HyperEngineConfig.Filename,
                Asset<HyperEngineConfig>(("_configuration", ScriptableObject.CreateInstance<BELBERELConfig>())));
            Engine.RegisterScene(0, "Lobby", BuildLobby);
            Engine.RegisterScene(1, "Game", BuildGame);
        }

        // Saved progress is cached in a static; a new world reads it again from PlayerPrefs.
        private static void ResetGameStatics()
        {
            SetStatic(typeof(PlayerProgression), "_loadedData", null);
            SetStatic(typeof(PlayerProgression), "_firstLaunch", false);
            Panner.IsPanning = false;
            PinchZoom.IsPinching = false;
            // NotificationManager hears pauses through the hidden JBMonoHelper object, hooked by its
            // static constructor once a process; every new world has a new helper, hooked here.
            RuntimeHelpers.RunClassConstructor(typeof(NotificationManager).TypeHandle);
            var onPause = (Action<bool>)Delegate.CreateDelegate(typeof(Action<bool>),
                typeof(NotificationManager).GetMethod("OnApplicationPause", BindingFlags.Static | BindingFlags.NonPublic));
            JBMonoHelper.HelperGameObject.ApplicationPause -= onPause;
            JBMonoHelper.HelperGameObject.ApplicationPause += onPause;
        }

        private static TextAsset Data(string path) => Resources.Load<TextAsset>(path);

        // Inactive holder of the prefabs the code instantiates; their roots are active, so clones are.
        private static T Prefab<T>(string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(_prefabs, false);
            return go.AddComponent<T>();
        }

        public static void BuildLobby()
        {
            var loader = Root("LoadGameScene").AddComponent<LoadGameScene>();
            Root("EventSystem").AddComponent<EventSystem>();

            GameObject lobby = Root("Lobby UI");
            lobby.AddComponent<Canvas>();
            var shared = lobby.AddComponent<SharedUi>();
            // LobbyButtons stays active while SharedUi hides its buttons: its coroutine re-enables
            // the gallery button after the gallery opens.
            var lobbyButtons = lobby.AddComponent<LobbyButtons>();
            GameObject buttons = Go("Lobby buttons", lobby);
            Set(lobbyButtons, "_collectionButton", Button("Gallery", buttons));
            Set(lobbyButtons, "_settingsButton", Button("Settings", buttons));
            Set(lobbyButtons, "_storeButton", Button("Store", buttons));
            Set(shared, "_lobbyButtons", buttons);
            var logoEn = Image("Logo EN", lobby.transform);
            var logoCn = Image("Logo CN", lobby.transform, false);
            foreach (var (language, logo) in new[] { ("EN", logoEn), ("CN", logoCn) })
            {
                var localized = lobby.AddComponent<LocalizedGameObject>();
                localized.Language = language;
                localized.targets = new[] { logo.gameObject };
            }

            var terms = Add<TermsPopup>("Terms", lobby.transform, false);
            Adapter("TermsTitle", terms, "Terms of use", "TermsTitle");
            Adapter("TermsText", terms, "Please accept the terms of use and the privacy policy.", "TermsText");
            Set(terms, "_approveButton", Button("Approve", terms));
            Cover.Lay(terms);
            Set(loader, "_terms", terms);

            var localization = Root("LocalizationManager").AddComponent<LocalizationManager>();
            localization.EN = Data("Localization/EN");
            localization.CN = Data("Localization/CN");

            var configuration = Root("GameConfiguration").AddComponent<GameConfiguration>();
            Set(configuration, "_debugMode", false);
            Set(configuration, "_SRLogger", Go("SRDebugger", configuration, false));

            GameObject sound = Root("SoundPlayer");
            var clip = AudioClip.Create("click", 4410, 1, 44100, false);
            var library = ScriptableObject.CreateInstance<SoundLibrary>();
            Set(library, "_soundsSet", Enum.GetValues(typeof(SoundSubject)).Cast<SoundSubject>()
                .Select(s => new SoundSet { Type = s, Clips = new[] { clip } }).ToList());
            var soundPlayer = sound.AddComponent<SoundPlayer>();
            Set(soundPlayer, "_tilesAS", sound.AddComponent<AudioSource>());
            Set(soundPlayer, "_library", library);
            Set(soundPlayer, "_tilePlacedClip", clip);

            GameObject soundManager = Root("SoundManager");
            _prefabs = Root("Prefabs", false).transform;
            var oneShot3d = Prefab<OneShotAudioSource>("OneShot 3D");
            var oneShot2d = Prefab<OneShotAudioSource>("OneShot 2D");
            var manager = soundManager.AddComponent<SoundManager>();
            Set(manager, "_sfxAudioSourcePrefab", oneShot3d);
            Set(manager, "_2dsfxAudioSourcePrefab", oneShot2d);

            Root("RateGame").AddComponent<RateGame>();
            Root("IronSourceManager").AddComponent<IronSourceManager>();
            Activate();
        }

        public static void BuildGame()
        {
            _prefabs = Root("Prefabs", false).transform;
            GameObject cameraGo = Root("Main Camera");
            cameraGo.tag = "MainCamera";
            Camera mainCamera = cameraGo.AddComponent<Camera>();
            Camera photoCamera = Root("Photobooth Camera").AddComponent<Camera>();
            var photoshoot = Root("PhotoshootHelper").AddComponent<PhotoshootHelper>();
            Set(photoshoot, "_camera", photoCamera);

            var gameManager = Root("GameManager").AddComponent<GameManager>();
            var gameLogic = Root("GameLogic").AddComponent<GameLogic>();
            Set(gameLogic, "_worldsList", Data("Worlds"));
            gameLogic.WorldsAccess = new List<GameLogic.WorldAccess>
            {
                new GameLogic.WorldAccess { Id = "1_OutDoor", JsonAsset = Data("1_OutDoor") },
                new GameLogic.WorldAccess { Id = "2_Winter", JsonAsset = Data("2_Winter") },
            };
            var uiManager = Root("GameUIManager").AddComponent<GameUIManager>();
            var resources = Root("GameResourcesController").AddComponent<GameResourcesController>();
            Set(resources, "_gameResourcesConfig", ResourcesConfig);
            Set(resources, "_vipSubscriptionConfig", VipConfig);
            Root("TileImageProvider").AddComponent<TileImageProvider>();
            Set(Root("PhotoboothHost").AddComponent<PhotoboothHost>(), "_photoshootHelper", photoshoot);
            GameObject iap = Root("IAPManager");
            iap.AddComponent<TestingIAP>().manager = iap.AddComponent<IAPManager>();
            Set(iap.GetComponent<IAPManager>(), "_vipSubscriptionId", VipSubscriptionId);

            // The canvas: board, then the panels drawn over it, in drawing order.
            GameObject ui = Root("Game UI");
            Canvas canvas = ui.AddComponent<Canvas>();
            var mainUi = ui.AddComponent<MainUI>();

            var panner = Image("Pan area", ui.transform).gameObject.AddComponent<Panner>();
            var board = Go("Board", ui.transform);
            board.AddComponent<TileToScreenFitter>();
            Set(panner, "_canvas", canvas);
            Set(panner, "_target", (RectTransform)board.transform);
            Set(panner, "_endDragEventConfig", ScriptableObject.CreateInstance<EndDragEventConfig>());
            var pinch = ui.AddComponent<PinchZoom>();
            pinch.canvas = canvas;
            Set(pinch, "_panner", panner);

            var tileManager = Root("TileManager").AddComponent<TileManager>();
            var tilePrefab = Prefab<Image>("Tile").gameObject.AddComponent<TileView>();
            Set(tilePrefab, "_thumbnail", tilePrefab.GetComponent<Image>());
            Set(tileManager, "_tileViewPrefab", tilePrefab);
            Transform tiles = Go("Tiles", board).transform;
            Set(tileManager, "_tilesParent", tiles);
            var blockManager = Root("BlockManager").AddComponent<BlockManager>();
            var blockPrefab = Prefab<Image>("Block").gameObject.AddComponent<TileBlockView>();
            Set(blockPrefab, "_image", blockPrefab.GetComponent<Image>());
            Set(blockManager, "_blockViewPrefab", blockPrefab);
            Set(blockManager, "_blocksParent", Go("Blocks", board).transform);

            // Top bar: the open tile's stars and progress, energy, coins and stars.
            var topPanel = Add<TopPanel>("Top panel", ui.transform);
            GameObject tileStars = Go("Tile stars", topPanel, false);
            var starRow = Stars("Tile star", tileStars);
            var progress = Image("StarProgress", tileStars);
            var starProgression = progress.gameObject.AddComponent<StarProgression>();
            Set(starProgression, "_progressImage", progress);
            Set(topPanel, "_gameState", tileStars);
            Set(topPanel, "_starComponent", starRow);
            Set(topPanel, "_starsProgress", starProgression);

            GameObject currency = Go("Currency bar", ui.transform);
            var energy = Add<BlockBoxView>("Energy", currency.transform);
            Set(energy, "_blockEnergyAmountTxt", Text("EnergyText", energy));
            Set(energy, "_timer", Text("EnergyTimer", energy));
            Set(energy, "_addMoreButton", Button("More energy", energy));
            var coins = Add<CoinsView>("Coins", currency.transform);
            var coinsText = Text("CoinsText", coins);
            var perHour = Text("CoinsPerHourText", coins);
            Set(coins, "_coinAmountLabel", coinsText);
            Set(coins, "_infoCoinPerMin", perHour);
            Set(coins, "_coinScaler", coinsText.gameObject.AddComponent<HitScaler>());
            Set(coins, "_coinPerMinScaler", perHour.gameObject.AddComponent<HitScaler>());
            Set(coins, "_addMoreButton", Button("More coins", coins));
            var stars = Add<StarsView>("Stars", currency.transform);
            Set(stars, "_starsText", Text("StarsText", stars));
            Set(resources, "_blockBoxView", energy);
            Set(resources, "_coinsView", coins);
            Set(resources, "_starsView", stars);
            Set(resources, "_currencyAppearance", Appearance(currency, true));
            Set(resources, "_lockMapView", LockView("Lock", ui.transform, tiles));

            var navigation = Add<WorldNavigationBar>("World navigation", ui.transform);
            Set(navigation, "_leftButton", Button("Left", navigation));
            Set(navigation, "_worldTitle", Text("WorldTitle", navigation));
            Set(navigation, "_rightButton", Button("Right", navigation));

            Button vipButton = Button("VIP", ui.transform);
            GameObject toolbar = Go("Toolbar", ui.transform);
            var selector = toolbar.AddComponent<GameTileSelector>();
            var tileButton = Prefab<Image>("Block button").gameObject.AddComponent<Button>();
            tileButton.gameObject.AddComponent<ButtonSound>();
            var prize = tileButton.gameObject.AddComponent<BlockPrizeView>();
            Set(prize, "_tileImage", tileButton.GetComponent<Image>());
            Set(prize, "_countText", Adapter("Count", tileButton));
            var tileButtonView = tileButton.gameObject.AddComponent<TileButton>();
            Set(tileButtonView, "_button", tileButton);
            Set(tileButtonView, "_prizeView", prize);
            Set(selector, "_buttonPrefab", tileButtonView);
            Set(selector, "_buttonsParent", toolbar.transform);
            Button back = Button("Back", ui.transform);

            GameObject stroke = Image("Level completed stroke", ui.transform, false).gameObject;
            var levelUp = Text("LevelUp", ui.transform, "Level complete!");
            levelUp.gameObject.AddComponent<TextAdapter>();
            levelUp.gameObject.AddComponent<Assets.Core.HyperEngine.Scripts.Engine.Localization.LocalizedText>().key = "LevelComplete";

            GameObject decorations = Go("Decorations panel", ui.transform);
            var addDecorationLabel = Text("AddDecorationLabel", decorations.transform);
            var share = Button("Share", decorations.transform, active: false).gameObject.AddComponent<ShareButton>();
            Set(share, "_iconImage", Image("Share icon", share));
            Set(share, "_photoshootHelper", photoshoot);
            Set(share, "_iOSBtnSprite", Blank);
            Set(share, "_androidBtnSprite", Blank);
            Set(share, "_shareTitle", "Color Garden");
            Set(share, "_prefedText", "Look what I coloured in Color Garden!");
            Set(share, "_priceText", Adapter("SharePrice", share));

            GameObject purchaseCompleted = Go("Purchase completed", ui.transform, false);
            Text("PurchaseCompletedText", purchaseCompleted.transform, "Purchase completed!");
            GameObject purchaseFailed = Go("Purchase failed", ui.transform, false);
            Text("PurchaseFailedText", purchaseFailed.transform, "Purchase failed");

            var gallery = Add<GalleryUI>("Gallery UI", ui.transform);
            GameObject galleryPanel = Go("Gallery panel", gallery, false);
            Button closeGallery = Button("Close gallery", galleryPanel.transform);
            Set(gallery, "_panel", galleryPanel);
            Transform levels = Go("Levels", galleryPanel.transform).transform;
            Set(gallery, "_gridContainer", levels);
            Set(gallery, "_levelButtonPrefab", LevelButtonPrefab());
            Set(resources, "_galleryLockMapView", LockView("Gallery lock", galleryPanel.transform, levels));

            var settings = Add<SettingsPopup>("Settings popup", ui.transform, false);
            GameObject settingsBody = Go("Settings body", settings);
            Set(settings, "_body", Appearance(settingsBody));
            Set(settings, "_exitButton", Button("Close settings", settingsBody.transform));
            Set(settings, "_rateUsButton", Button("Rate us", settingsBody.transform));
            Button soundButton = Button("Sound", settingsBody.transform);
            Set(settings, "_soundButton", soundButton);
            Set(settings, "_soundButtonImage", soundButton.GetComponent<Image>());
            Set(settings, "_soundBtnStates", new List<Sprite> { Named("Sound off"), Named("Sound on") });
            Set(settings, "_facebookPageURL", "https://www.facebook.com/colorgarden");

            GameObject vipPanel = Go("VIP popup", ui.transform, false);
            Adapter("VIPTitle", vipPanel.transform, "Become VIP", "VIPTitle");
            Subscription("Subscribe", vipPanel.transform, gameManager);
            Button closeVip = Button("Close VIP", vipPanel.transform);

            var popups = Image("Popups", ui.transform).gameObject.AddComponent<PopupManager>();
            Set(popups, "PopupContainer", Go("Popup container", popups).transform);
            Set(popups, "FadeColor", new Color(0f, 0f, 0f, .6f));
            popups.SpentEnergeForColorTilePopupPrefub = SpendEnergyPopupPrefab();
            popups.OutOfCoinsPopupPrefub = OutOfCoinsPopupPrefab();
            popups.CheatPopupPrefub = CheatPopupPrefab();
            Set(popups, "_outOfEnergyPopupPrefab", OutOfEnergyPopupPrefab());
            Cover.Lay(popups);

            Set(mainUi, "_purchaseStore", Store("Store popup", ui.transform, gameManager, false));
            Set(mainUi, "_purchaseVIPStore", Store("VIP store popup", ui.transform, gameManager, true));

            // The first blocker lies over the whole screen; the second and third, up while the
            // player paints, leave the board and the back button open. The hands come above them.
            var tutorial = Root("Tutorial").AddComponent<Tutorial>();
            var blocker = Add<TutorialScreenBlocker>("Tutorial blocker", ui.transform, false);
            Image first = Image("First blocker", blocker);
            Image second = Image("Second blocker", blocker);
            Image third = Image("Third blocker", blocker);
            Cover.Lay(first);
            Cover.Lay(second, toolbar.transform, currency.transform);
            Cover.Lay(third, toolbar.transform, currency.transform);
            Set(blocker, "_firstBlocker", first.gameObject);
            Set(blocker, "_secondBlocker", second.gameObject);
            Set(blocker, "_thirdBlocker", third.gameObject);
            Set(blocker, "_tutorialMessage", Text("TutorialMessage", blocker));
            mainUi.TutorialBlocker = blocker;
            GameObject hands = Go("Tutorial hands", ui.transform);
            foreach (TutorialStepType step in Enum.GetValues(typeof(TutorialStepType)))
            {
                Set(Add<TutorialTipHand>("Hand " + step, hands.transform), "_tutorialStep", step);
            }
            TutorialStep("Choose block", TutorialStepType.ChooseBlock, hands);
            TutorialStep("Choose decoration", TutorialStepType.ChooseDecoration, hands);
            TutorialStep("Open gallery", TutorialStepType.Gallery, hands);
            TutorialStep("Select level", TutorialStepType.LevelSelect, hands);

            BuildDebugPanel(ui.transform);

            // The star flight from a coloured block to the top panel's star slots.
            GameObject atob = Root("AtoB");
            var fx = atob.AddComponent<AtoBFxController>();
            fx.MainCamera = mainCamera;
            GameObject flyingStar = Prefab<Image>("Flying star").gameObject;
            Set(fx, "_bodies", new List<ItemsBody> { new ItemsBody { Name = BodyType.Gems.ToString(), Body = flyingStar } });
            Set(fx, "_container", ui.transform);
            atob.AddComponent<AtoBReceiver>().StarInputs = starRow.GetComponentsInChildren<Transform>(true)
                .Where(t => t.parent == starRow.transform)
                .Select(t => new BezierPointInput { Point = t, Canvas = canvas }).ToList();
            var sender = atob.AddComponent<AtoBSender>();
            var motion = ScriptableObject.CreateInstance<MotionPresetScriptable>();
            motion.Data = new MotionData { Duration = 1f };
            Set(sender, "_motionPreset", motion);
            sender._inputPointA = new BezierPointInput { Canvas = canvas };
            Set(sender, "_controller", fx);

            var loading = Add<FloatingBlockScreen>("Loading screen", ui.transform);
            Set(loading, "_background", Image("Loading background", loading).gameObject);
            Set(loading, "_loadingLabel", Text("LoadingText", loading, "Loading..."));
            Set(loading, "_blockCanvas", loading.gameObject.AddComponent<CanvasGroup>());
            Set(loading, "_fadeTime", .3f);
            Cover.Lay(loading);

            Set(gameManager, "_a2bSender", sender);
            Set(gameManager, "_tutorial", tutorial);

            Set(uiManager, "_toolbar", (RectTransform)toolbar.transform);
            Set(uiManager, "_backButtons", new[] { back, closeGallery, closeVip });
            Set(uiManager, "_vipButton", vipButton);
            Set(uiManager, "_vipPanel", vipPanel);
            Set(uiManager, "_tileSelectorAppearance", Appearance(toolbar));
            Set(uiManager, "_backButtonAppearance", Appearance(back.gameObject));
            Set(uiManager, "_vipButtonAppearance", Appearance(vipButton.gameObject, true));
            Set(uiManager, "_levelCompletedStroke", stroke);
            Set(uiManager, "_levelUpTextAppearance", Appearance(levelUp.gameObject));
            Set(uiManager, "_decorationsPanelAppearance", Appearance(decorations));
            Set(uiManager, "_addDecorationLabel", addDecorationLabel);
            Set(uiManager, "_purchaseCompletedAppearance", Appearance(purchaseCompleted));
            Set(uiManager, "_purchaseFailedAppearance", Appearance(purchaseFailed));
            Set(uiManager, "_levelsGrid", gallery);
            Set(uiManager, "_gradient", new Material(Shader.Find("UI/Gradient")));
            Set(uiManager, "_shareButton", share.gameObject);
            Set(uiManager, "_topPanel", topPanel);
            Set(uiManager, "_worldNavigationBar", navigation);
            Set(uiManager, "_gradientNormal", new Color(.55f, .8f, .95f));
            Set(uiManager, "_gradientlevelCompleted", new Color(1f, .85f, .4f));
            Set(uiManager, "_gradientVIP", new Color(.6f, .45f, .85f));
            Set(uiManager, "_gradientReward", new Color(.5f, .9f, .5f));
            Set(uiManager, "_gradientNoPlays", new Color(.6f, .6f, .6f));
            Set(uiManager, "_settingsPopup", settings);
            Activate();
        }

        private static Sprite Named(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f));
            sprite.name = name;
            return sprite;
        }

        private static StarComponent Stars(string name, GameObject parent)
        {
            var row = Add<StarComponent>(name + "s", parent.transform);
            Set(row, "_stars", Enumerable.Range(1, 3).Select(i => Image($"{name} {i}", row).gameObject).ToArray());
            return row;
        }

        // A world's lock, lying over the tiles or levels it locks.
        private static LockMapView LockView(string name, Transform parent, Transform over)
        {
            var view = Add<LockMapView>(name, parent, false);
            Set(view, "_starsAmountText", Text(name + "Stars", view));
            Cover.Lay(view, over);
            return view;
        }

        private static void TutorialStep(string name, TutorialStepType step, GameObject hands)
        {
            Transform hand = hands.transform.Find("Hand " + step);
            Button button = Button(name, hand);
            var tutorialButton = button.gameObject.AddComponent<TutorialButton>();
            Set(tutorialButton, "_tutorialStep", step);
            Set(tutorialButton, "_button", button);
        }

        // A purchase button for the VIP subscription, answered to GameManager.
        private static Button Subscription(string name, Transform parent, GameManager gameManager)
        {
            Button button = Button(name, parent);
            var iap = button.gameObject.AddComponent<IAPButton>();
            iap.productId = VipSubscriptionId;
            iap.onPurchaseComplete.AddListener(gameManager.OnPurchaseCompleted);
            iap.onPurchaseFailed.AddListener(gameManager.OnPurchaseFailed);
            return button;
        }

        private static PurchaseStoreUI Store(string name, Transform parent, GameManager gameManager, bool vip)
        {
            var store = Add<PurchaseStoreUI>(name, parent, false);
            Set(store, "_vipSubscriptionConfig", VipConfig);
            Set(store, "_purchaseConfig", StoreConfig);
            Set(store, "_closeButton", Button("Close store", store));
            if (!vip)
            {
                Set(store, "_vipPacksInstantLable", Text("VipPacksText", store));
                Set(store, "_vipDescriptionLable", Text("VipDescriptionText", store));
                Button(("Become VIP"), store, store.OnVIPButtonPressed);
                Set(store, "_vipButton", Subscription("VIP purchase", store.transform, gameManager));
            }
            string suffix = vip ? ".vip" : "";
            string[] sizes = { "small", "medium", "large" };
            string[] prices = { "$0.99", "$4.99", "$9.99" };
            for (int i = 0; i < 6; i++)
            {
                string kind = i < 3 ? "coins" : "packs";
                string size = sizes[i % 3];
                string title = char.ToUpper(size[0]) + size.Substring(1) + " " + kind;
                var item = Add<PurchaseStoreItem>(title, store);
                Set(item, "_amountLabel", Text(title + " amount", item));
                Set(item, "_priceLabel", Text(title + " price", item, prices[i % 3]));
                var iap = Button("Buy " + size + " " + kind, item).gameObject.AddComponent<IAPButton>();
                iap.productId = $"colorgarden.{kind}.{size}{suffix}";
                iap.onPurchaseComplete.AddListener(store.OnPurchaseCompleted);
                iap.onPurchaseFailed.AddListener(store.OnPurchaseFailed);
                Set(store, $"_{size}{(i < 3 ? "Coins" : "Packs")}Package", item);
            }
            return store;
        }

        private static LevelButton LevelButtonPrefab()
        {
            var level = Prefab<Image>("Level").gameObject.AddComponent<Button>();
            level.gameObject.AddComponent<ButtonSound>();
            var view = level.gameObject.AddComponent<LevelButton>();
            Set(view, "_button", level);
            Set(view, "_thumbnail", Image("Thumbnail", level));
            Set(view, "_subTilePrefab", Image("Sub tile", level, false));
            Set(view, "_tutorialFade", Image("Tutorial fade", level).gameObject);
            Set(view, "_lock", Image("VIP lock", level).gameObject);
            Set(view, "_starComponent", Stars("Level star", level.gameObject));
            Set(view, "_acquiredIcon", Image("Acquired icon", level));
            Set(view, "_acquiredSprite", Named("Bought"));
            Set(view, "_purchaseRequiredSprite", Named("Price"));
            Set(view, "_priceLabel", Text("LevelPrice", level));
            return view;
        }

        private static SpendEnergyForColorTilePopup SpendEnergyPopupPrefab()
        {
            var popup = Prefab<SpendEnergyForColorTilePopup>("Spend energy popup");
            Text("SpendEnergyTitle", popup, "Colour this tile?");
            Set(popup, "_energyCount", Text("EnergyCost", popup));
            Set(popup, "_tilePreviewImage", Image("Preview", popup));
            Set(popup, "_paintButton", Button("Paint", popup));
            Set(popup, "_closeButton", Button("Close", popup));
            return popup;
        }

        private static OutOfEnergyPopup OutOfEnergyPopupPrefab()
        {
            var popup = Prefab<OutOfEnergyPopup>("Out of energy popup");
            Text("OutOfEnergyTitle", popup, "Out of packs");
            Set(popup, "_timerValue", Text("NextPackTimer", popup));
            Set(popup, "_refillButton", Button("Refill", popup));
            Button video = Button("Watch video", popup);
            Set(popup, "_getRewardButton", video);
            Set(popup, "_rewardRVLabel", Text("VideoReward", video));
            Set(popup, "_switchButton", Button("Notify me", popup));
            Set(popup, "_onOffSprites", new[] { Named("Notify on"), Named("Notify off") });
            Set(popup, "_resourcesConfig", ResourcesConfig);
            Set(popup, "_closeButton", Button("Close", popup));
            return popup;
        }

        private static OutOfCoinsPopup OutOfCoinsPopupPrefab()
        {
            var popup = Prefab<OutOfCoinsPopup>("Out of coins popup");
            Text("OutOfCoinsTitle", popup, "Out of coins");
            Set(popup, "_refillButton", Button("Refill", popup));
            Button video = Button("Watch video", popup);
            Set(popup, "_getADsRewardButton", video);
            Set(popup, "_rewardRVLabel", Text("VideoReward", video));
            Set(popup, "_resourcesConfig", ResourcesConfig);
            Set(popup, "_closeButton", Button("Close", popup));
            return popup;
        }

        // The economy popup of the debug panel: one input per GameResourcesConfig value.
        private static CheatPopup CheatPopupPrefab()
        {
            var popup = Prefab<CheatPopup>("Economy popup");
            foreach (string field in new[] { "_respawnTI", "_energyRewardTI", "_energyCapTI", "_initHarvestingPerMinTI",
                "_harvestingPerStarTI", "_harvestingOfflineRateTi", "_harvestingUpdateUITI", "_harvestingPerDayPeriod", "_startNewUserCoinsTI" })
            {
                Set(popup, field, Add<TMP_InputField>(field.Trim('_'), popup));
            }
            ClickCall.Wire(Button("Apply", popup), popup, nameof(global::CheatPopup.ApplyBtnHandler));
            ClickCall.Wire(Button("Close", popup), popup, nameof(global::CheatPopup.CloseBtnHandler));
            return popup;
        }

        private static void BuildDebugPanel(Transform parent)
        {
            var debug = Add<global::DebugPanel>("Debug panel", parent);
            GameObject menu = Go("Debug menu", debug, false);
            Set(debug, "_panel", menu);
            Set(debug, "_toggleButton", Button("Debug", debug));
            Button ads = Button("Ads", menu.transform);
            Set(debug, "_adsButton", ads);
            Set(debug, "_adsBtnText", Adapter("AdsText", ads));
            Set(debug, "_addCoins", Button("Add coins", menu.transform));
            Set(debug, "_addEnergy", Button("Add energy", menu.transform));
            Button("Add stars", menu.transform, debug.OnAddStarsPressed);
            Button("Debug VIP", menu.transform, debug.VIPPressed);
            Button("Economy", menu.transform, debug.OpenEconomicCheatPopup);
            Button("Delete progress", menu.transform, debug.DeletePlayerProgression);
        }
    }
}
