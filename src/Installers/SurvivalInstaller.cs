using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Acme.Market;
using Acme.Merchant;
using Adrvertise;
using Advertising.Controllers;
using Construct.Controllers;
using Containers.Controllers;
using Containers.Models;
using Containers.Models.Storage;
using DamageSystem;
using DamageSystem.HealthBar;
using DefaultNamespace;
using DefaultNamespace.ModernShop;
using DefaultNamespace.ModernShop.Mail;
using DefaultNamespace.ModernShop.Other;
using DefaultNamespace.ModernShop.ShopInCraft;
using DefaultNamespace.NewYear;
using DefaultNamespace.NewYear.InfoPop;
using DefaultNamespace.NewYear.Popup;
using DefaultNamespace.RatingRaft;
using DefaultNamespace.Survival.GameOver;
using Dublons.Signals;
using ItemsPurchase;
using ItemsPurchase.IosItemsPurchase;
using Localization.Signals;
using LocalPushNotification.StationPush;
using Observer;
using Push.Local;
using Quests;
using Quests.Models;
using Quests.Views;
using Repair;
using Setting.Models;
using Statistics.Views;
using Survival.Ai.Enemy;
using Survival.Ai.Enemy.Models;
using Survival.Components;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Islands;
using Survival.Islands.Data;
using Survival.Models;
using Survival.Shared.InteractableQuests;
using Survival.Spreadsheets.Stepables;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIView;
using Survival.Weapon.Models;
using Survival.Widgets.UI.Button;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using Tutorial;
using UnityEngine;
using Zenject;

namespace Installers
{
    /// <summary>
    /// The Game scene's installer: binds the game, builds the scene's objects, loads the save when
    /// the scene starts and raises OnQuit when the application quits.
    /// </summary>
    public class SurvivalInstaller : MonoInstaller, IInitializable
    {
        /// <summary>
        /// Static, so subscribers outlive this scene unless they unsubscribe. It is raised only
        /// from OnApplicationQuit.
        /// </summary>
        public static event Action OnQuit;

        /// <summary>
        /// Filled by BuildScene during InstallBindings and activated in Initialize.
        /// </summary>
        private List<GameObject> _tutorial;

        public override void InstallBindings()
        {
            // Registers this instance as IInitializable, so Zenject calls Initialize after all
            // bindings are installed.
            Container.BindInterfacesTo<SurvivalInstaller>().FromInstance(this);
            // Order matters: BindWindows resolves a view it has just bound, and BuildScene fills
            // _tutorial for Initialize.
            BindSignals();
            BindData();
            BindServices();
            BindContainers();
            BindPanels();
            BindWindows();
            BuildScene();
        }

        /// <summary>
        /// Wakes the scene objects, loads the save, starts the tutorial on a first launch and opens
        /// the HUD, once the scene is injected.
        /// </summary>
        public void Initialize()
        {
            var markers = Container.Resolve<Markers.UIHudMarkerView>();
            Container.Resolve<Markers.Signals.ListenMarker>().Listen(markers.OnCreate);
            Container.Resolve<Markers.Signals.UnlistenMarker>().Listen(markers.OnRemove);
            // The marker view is switched on only after both marker signals have their handlers.
            markers.gameObject.SetActive(true);
            Container.Resolve<StatusManager>().Listen();
            // The tutorial objects become active before the save is loaded.
            _tutorial.ForEach(go => go.SetActive(true));
            // The event window loads the New Year skin flag that the constructions poll.
            Container.Resolve<NewYearWindowManager>();
            // Loading comes after the objects above are built and listening.
            Container.Resolve<SaveGameManager>().Load();
            // Checked only after the save is loaded.
            if (UITutorialView.IsStart)
            {
                var tutorial = Container.Resolve<UITutorialView>();
                tutorial.Listen();
                tutorial.StartTutorial();
            }
            // The HUD window opens last, over the loaded game.
            Container.Resolve<WindowsController>().Window<PanelWindow<IHud>>().Fire();
        }

        private void OnApplicationQuit()
        {
            OnQuit?.Invoke();
        }

        /// <summary>
        /// Every signal of the game is one shared instance.
        /// </summary>
        private void BindSignals()
        {
            // Only this assembly is scanned. Abstract and open generic signal types cannot be
            // created, so they are skipped.
            var signals = GetType().Assembly.GetTypes()
                .Where(t => typeof(SignalBase).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
            foreach (var signal in signals)
            {
                Container.Bind(signal).AsSingle();
            }
        }

        private void BindData()
        {
            // Items is loaded apart from Data<T>, so Inject runs on it before it is bound.
            var items = Resources.Load<Items>("Items");
            items.Inject();
            Container.BindInstance(items);
            Data<PlayerLevels>();
            Data<PlayerStatus>();
            Data<StatusesSettings>();
            Data<HealthRegenerationSettings>();
            Data<StartIngridients>();
            Data<Constructions>();
            Data<ExtendableBackpackSettings>();
            Data<ModernShopData>();
            Data<IAPsDataBase>();
            Data<NewYearSettings>();
            Data<ResOnIslandData>();
            Data<Survival.Ux.ResourcesDataBase>();
            Data<WeaponModels>();
            Data<EnemyModels>();
            Data<ArmsData>();
            Data<QuestsDatabase>();
            Data<SocialButtonSettings>();
        }

        private void Data<T>() where T : ScriptableObject
        {
            // The Resources path is the type's short name, e.g. PlayerLevels loads from
            // "PlayerLevels". A missing asset loads as null.
            Container.BindInstance(Resources.Load<T>(typeof(T).Name));
        }

        private void BindServices()
        {
            // Every IDataService user here, such as QuestManager, stores its data through
            // PlayerPrefs.
            Container.Bind<IDataService>().To<PlayerPrefsDataService>().AsSingle();
            Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
            Container.Bind<AnalyticsManager>().AsSingle();
            Container.Bind<AnalyticsRaft>().AsSingle();
            Container.Bind<AdvertiseShow>().AsSingle();
            Container.Bind<AdvertiseManager>().AsSingle();
            Container.Bind<MarketController>().AsSingle();
            Container.Bind<Loading>().AsSingle();
            Container.Bind<GoodsList>().AsSingle();
            Container.Bind<GameSettings>().AsSingle();
            Container.Bind<ObserverManager>().AsSingle();
            // NonLazy builds the instance at install time even if nothing asks for it; the same
            // holds for the other NonLazy bindings here.
            Container.Bind<StatisticsManager>().AsSingle().NonLazy();
            Container.Bind<QuestManager>().AsSingle();
            Container.Bind<RegionQuestLineManager>().AsSingle();
            Container.Bind<InteractableTutorial.InteractableTutorialManager>().AsSingle();
            Container.Bind<TutorialActions>().AsSingle().NonLazy();
            Container.Bind<MapEventsManager>().AsSingle();
            Container.Bind<ProcessesManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<WorldTimeManager>().AsSingle();
            Container.Bind<LevelManager>().AsSingle();
            Container.Bind<Builder>().AsSingle();
            Container.Bind<ScoreItemsForGameOver>().AsSingle();
            Container.Bind<RatingRaftManager>().AsSingle();
            Container.Bind<StationManager>().AsSingle();
            Container.Bind<CraftStudiedInfoManager>().AsSingle();
            Container.Bind<JourneyManager>().AsSingle();
            Container.Bind<PushManager>().AsSingle();
            // The push manager's controller is cast, and the cast throws if it is of another type.
            Container.Bind<LocalPushController>().FromMethod(c => (LocalPushController) c.Resolve<PushManager>().Controller).AsSingle();
            Container.Bind<LocalPushManager>().AsSingle();
            Container.Bind<DublonSignals>().AsSingle();
            Container.Bind<Dublons.DublonWallet>().AsSingle().NonLazy();
            Container.Bind<TextMessageSignals>().AsSingle();
            Container.Bind<Quests.Signals.QuestSignals>().AsSingle();
            Container.Bind<Survival.GlobalMap.GlobalMapSignals>().AsSingle();
            Container.Bind<DamageManager>().AsSingle();
            Container.Bind<HealthBarManager>().AsSingle();
            Container.Bind<EnemyFabric>().AsSingle().NonLazy();
            Container.Bind<ArmsDrawer>().AsSingle();
            Container.BindInstance(Prefabs.View<AudioPlayer>("AudioPlayer", true));
            Container.Bind<Caster>().AsSingle();
            Container.Bind<PickableSpawner>().AsSingle();
            Container.Bind<IslandsGenerator>().AsSingle();
            Container.Bind<ResOnIslandPrefabs>().AsSingle();
            Container.Bind<Survival.Islands.ResOnIsland.SpawingResOnIslandManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<Survival.Ux.ResourcesManager>().AsSingle();
            Container.Bind<HelperRaycastForPickRes>().AsSingle();
            Container.BindInterfacesAndSelfTo<ActivityController>().AsSingle();
            // A single binding covers both types, so the activity list and direct users of
            // PickWithPickaxe get the same instance.
            Container.Bind(typeof(Survival.Interfaces.IActivityNonThing), typeof(Survival.Activities.PickWithPickaxe)).To<Survival.Activities.PickWithPickaxe>().AsSingle();
            // PickWithAxe is reachable only through the IActivityNonThing list.
            Container.Bind<Survival.Interfaces.IActivityNonThing>().To<Survival.Activities.PickWithAxe>().AsSingle();
            Container.Bind(typeof(Survival.Interfaces.IActivityNonThing), typeof(Survival.Activities.Station)).To<Survival.Activities.Station>().AsSingle();
            // The station activity's ray layer is the Default layer only.
            Container.BindInstance(new Survival.Activities.Station.Settings {RayCastLayer = LayerMask.GetMask("Default")});
            Container.Bind(typeof(Survival.Interfaces.IActivityNonThing), typeof(Survival.Activities.Build)).To<Survival.Activities.Build>().AsSingle().NonLazy();
            Container.Bind<Survival.Activities.Weapon>().AsSingle();
            Container.Bind<Survival.Activities.Swimming>().AsSingle().NonLazy();
            Container.Bind<UiPointer>().AsSingle();
            Container.Bind<MovementController>().AsSingle();
            Container.Bind<MailManager>().AsSingle();
            Container.Bind<BackpackExtender>().AsSingle();
            Container.Bind<PlayerManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<SaveGameManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<PlayerStatusManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Stepper>().AsSingle();
            Container.BindInterfacesAndSelfTo<GameTimer>().AsSingle();
            Container.Bind<ItemsPurchaseManager>().AsSingle().NonLazy();
            Container.Bind<AddItemAndEvent>().AsSingle();
            Container.Bind<StatusSignals>().AsSingle();
            Container.Bind<StatusManager>().AsSingle();
            Container.Bind<WindowsController>().AsSingle();
            Container.Bind<PauseManager.Transitions>().AsSingle();
            Container.Bind<Construct.Replace.Signals.ReplaceSignals>().AsSingle();
            Container.Bind<StatusStorageManager.Transitions>().AsSingle();
            Container.Bind<UpgradeStationManager.Transitions>().AsSingle();
            Container.Bind<HealthManager.Transitions>().AsSingle();
            Container.Bind<ItemsPurchaseManager.Transitions>().AsSingle();
            Container.Bind<ModernShopManager.Transitions>().AsSingle();
            Container.Bind<NewYearWindowManager.Transitions>().AsSingle();
        }

        /// <summary>
        /// The player's containers, with the ids their users ask for.
        /// </summary>
        private void BindContainers()
        {
            Container.Bind<SelectionManager>().AsSingle();
            Container.Bind<ContainersFactory>().AsSingle();
            Container.Bind<RepairManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<InventoryObserver>().AsSingle().NonLazy();
            // The factory keys storages by uid, so these three backpack bindings and the IStorage
            // binding share one storage. The first one resolved sets its size, so keep the sizes
            // equal.
            Container.Bind<StackContainer>().WithId("Backpack").FromMethod(c => Stack(c, "Backpack", 15)).AsSingle();
            Container.Bind<StackContainer>().WithId("Belt").FromMethod(c => Stack(c, "Belt", 5)).AsSingle();
            // The unnamed StackContainer is the backpack.
            Container.Bind<StackContainer>().FromMethod(c => Stack(c, "Backpack", 15)).AsSingle();
            // The belt's cell view wraps the same storage as the "Belt" stack.
            Container.Bind<CellContainer>().FromMethod(c => c.Resolve<ContainersFactory>().Cell(new Settings {Uid = "Belt", Size = 5})).AsSingle();
            // Resolved with the lowercase id "backpack"; the storage it returns is the factory's
            // "Backpack".
            Container.Bind<IStorage>().WithId("backpack").FromMethod(c => c.Resolve<ContainersFactory>().Container(new Settings {Uid = "Backpack", Size = 15})).AsSingle();
        }

        private static StackContainer Stack(DiContainer container, string uid, int size)
        {
            return container.Resolve<ContainersFactory>().Stack(new Settings {Uid = uid, Size = size});
        }

        /// <summary>
        /// The panels and the windows that host each family of them.
        /// </summary>
        private void BindPanels()
        {
            Container.BindInstance(Prefabs.View<UIHudStatusBar>("UIHudStatusBar"));
            Container.BindInstance(Prefabs.View<UIHudBeltPanel>("UIHudBeltPanel"));
            Container.BindInstance(ShopPrefabs.Cells(Prefabs.View<ModernShopView>("ModernShopView")));
            Container.BindInstance(Prefabs.View<RepairPanelView>("RepairPanelView"));
            Container.BindInstance(Prefabs.View<UIPanels.UIStatusStoragePanel>("UIStatusStoragePanel"));
            Container.BindInstance(Prefabs.View<UIPanels.UIUpgradeStationPanel>("UIUpgradeStationPanel"));
            Container.BindInterfacesAndSelfTo<HealthManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<HudBeltManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ModernShopManager>().AsSingle();
            Container.Bind<ShopInCraftManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<RepairPanelManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StatusStorageManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<UpgradeStationManager>().AsSingle();
            // Crafting and StatusStorage are made per opening; the other windows are made once.
            PanelWindow<IHud>("PlayerScreen");
            PanelWindow<IBank>("Bank");
            PanelWindow<ICrafting>("Crafting", true);
            PanelWindow<RepairPanelManager>("Repair");
            PanelWindow<StatusStorageManager>("StatusStorage", true);
        }

        /// <summary>
        /// A window made per opening attaches its panels anew, so a station panel reads the station
        /// it was opened for.
        /// </summary>
        private void PanelWindow<T>(string name, bool perOpening = false) where T : IPanel
        {
            var view = Prefabs.View<UIPanelContainer>(name);
            // The view is created once here, so even a per-opening window reuses it. The panels
            // are every binding of T at resolve time.
            var binding = Container.Bind<PanelWindow<T>>().FromMethod(c => new PanelWindow<T>(view, c.ResolveAll<T>()));
            // Without AsSingle, each resolve builds a new PanelWindow.
            if (!perOpening) binding.AsSingle();
        }

        private void BindWindows()
        {
            Window<PauseManager, UIPauseView>();
            Window<PrivacyUpdateManager, UIPrivacyUpdateView>();
            Window<VideoOrDublonsPopupManager, VideoOrDublonsPopup>();
            Window<PurchaseDonePopupManager, PurchaseDonePopup>();
            Window<NewYearWindowManager, NewYearWindowView>();
            Window<NewYearInfoWindowManager, NewYearInfoWindowView>();
            Window<AlertPopupManager, UIAlertPopupView>();
            Window<AlertAttentionPopupManager, UIAlertAttentionPopupView>();
            Window<YesNoPopupManager, UIYesNoPopupView>();
            Window<BackToRaftPopupManager, UIBackToRaftPopupView>();
            Window<NewGameManager, UINewGameView>();
            Window<ItemsPurchaseWithVideoManager, UIItemsPurchaseWithVideoView>();
            Window<NewYearItemPurchaseManager, UINewYearItemPurchaseView>();
            Window<CraftingStudiedManager, UICraftingView>();
            // Must follow the Window call that binds UICraftingView, because it resolves that view
            // during install.
            ShopPrefabs.CraftCells(Container.Resolve<UICraftingView>().Shop);
            Window<CraftUpgradableManager, UICraftUpgradableView>();
            // Listens for the player's death from the start.
            Window<GameOverManager, GameOverView>().NonLazy();
        }

        private ConcreteBinder Window<TManager, TView>() where TView : Component
        {
            // The prefab's name must equal the view type's name.
            Container.BindInstance(Prefabs.View<TView>(typeof(TView).Name));
            // The binder is returned so a caller can add NonLazy.
            return Container.Bind<TManager>().AsSingle();
        }

        /// <summary>
        /// The scene's own objects: the camera, the player, a New Year construction, the ground, the
        /// tutorial, the push listener, the HUD's event messages and markers.
        /// </summary>
        private void BuildScene()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            // Tagged so that Camera.main finds this camera.
            camera.tag = "MainCamera";
            var player = new GameObject("Player");
            // Tagged so that lookups by the Player tag find this object.
            player.tag = "Player";
            // The player stands on its pivot, as the enemies do: the capsule rises above it.
            player.AddComponent<CharacterController>().center = Vector3.up;
            Container.BindInstance(player.AddComponent<Movement>());
            // A construction with an ordinary and a New Year look.
            Prefabs.View<NewYearConstructionChanger>("NewYearConstructionChanger", true);
            // The ground the enemies walk on: its top is half a unit below the player.
            var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Island") };
            ground.transform.position = Vector3.down;
            // The box spans 200 by 200 units around the origin, from -100 to 100 on x and z.
            ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
            _tutorial = TutorialPrefabs.Build();
            // TutorialPrefabs.Build must keep the view at index 0 and the stick at index 2.
            // GetComponent gives null if either is missing.
            Container.BindInstance(_tutorial[0].GetComponent<UITutorialView>());
            Container.BindInstance(_tutorial[2].GetComponent<Acme.Joys.UIStick>());
            // Every unnamed string dependency resolves to this value.
            Container.BindInstance("Quest1");
            // Created outside the container and not bound.
            new GameObject("StationPushListener").AddComponent<StationPushListener>();
            var controls = Prefabs.View<UIHudControlsPanel>("UIHudControlsPanel", true);
            Container.BindInstance(controls);
            // The HUD's line for event messages (a missing tool, a voyage...), under the controls.
            Prefabs.View<UIHudEventMessageView>("UIHudEventMessageView", true).transform.SetParent(controls.transform, false);
            // The HUD's markers: a panel per announced marker, cloned from a prefab, under the controls.
            var markers = Prefabs.View<Markers.UIHudMarkerView>("UIHudMarkerView");
            // Passing true finds the panel even while it is inactive.
            var panel = markers.GetComponentInChildren<Markers.UIMarkerPanel>(true).gameObject;
            panel.AddComponent<InteractableInterface.StandartView.InteractableComponentMarker>();
            panel.AddComponent<UISimpleButton>();
            // The registered prefab carries the two components added above, so each clone has
            // them.
            FrameDriver.RegisterResource("Prefabs/UIMarkerPanel", panel);
            Container.BindInstance(markers);
            // Not bound; nothing here keeps a reference to it.
            new GameObject("Water").AddComponent<Other.UISupport.WaterMove>();
        }
    }
}
