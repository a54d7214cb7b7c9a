/*
 * Runs one level of play from a single eagerly created instance. Init finds the scene containers
 * and GUI objects, registers per-frame callbacks with FrameCreator, sets up Twitch and Photon
 * helpers, and resets score and flags. The level then ends through WinGame, ShowMessage,
 * ReloadLevel or QuitLevel. CheckPause runs every frame, DecreseTimeScore every fixed step,
 * FollowPlayer in late update, and NormalUpdate and ReadRawInputToRestart only while registered.
 * Score is a running total plus per-source buckets, and the remaining TimeScore is added to it
 * when a win is saved. ReloadLevel and QuitLevel fade the logo in, tear down NPCs, objects and GUI
 * helpers and load a scene, and Init must run again afterwards because several guards and flags
 * are reset only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game.Combo;
using Assets.Scripts.Controllers.Game.Twitch;
using Assets.Scripts.Controllers.Gui.PostEffects;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.TargetTween;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.Npc.Vehicle;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using Holoville.HOTween.Core.TweenDelegate;
using UnityEngine;

using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using Random = UnityEngine.Random;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Game.AchievementController;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// Every static entry point works through _instance, so the public fields act as game-wide
    /// state. Because the object lives in a static field, it persists across scene loads, while the
    /// GameObject references it holds are replaced on the next Init.
    /// </summary>
    public class GameController
    {
        public enum GameTypeE
        {
            SinglePlayer,
            LocalCoop,
            Multiplayer
        }

        /// <summary>
        /// Numbering starts at 1, so No is 1 and Score, Dead and Busted follow as 2, 3 and 4.
        /// _currentMessage starts at No, and ShowMessage ignores a request equal to the current
        /// value, so each outcome is shown once until ReloadLevel or QuitLevel sets it back to No.
        /// </summary>
        public enum ShowMessageE
        {
            No = 1,
            Score,
            Dead,
            Busted
        }

        /// <summary>
        /// Created when the type is first touched, before Init runs; Instance returns this same
        /// object, so static and instance members share one set of fields.
        /// </summary>
        private static readonly GameController _instance = new GameController();

        private static Assets.Scripts.Npc.NpcStatusData.PlayerTypeE currentPlayerType =
            Assets.Scripts.Npc.NpcStatusData.PlayerTypeE.Common;

        /// <summary>
        /// Created with the controller; Init binds it to the NewspaperWindow object, and
        /// ReloadLevel, QuitLevel and Destruct reset it.
        /// </summary>
        public NewspaperMessage NewsTipWindow = new NewspaperMessage();
        public GameObject AssetRoot;
        public bool PlayerCanAttack = true;
        public bool PlayerCanUse = true;
        public bool PlayerCanControll = true;
        public GameObject LevelContainer;
        public GameObject AstarContainer;
        public GameObject RoomNodesContainer;
        public GameObject ObjectsContainer;
        public GameObject DynamicObjectsContainer;
        public GameObject UObjectsContainer;
        public GameObject UObjectsDynamicContainer;
        public GameObject GuiContainer;
        public GameObject NpcContainer;
        public GameObject WallsContainer;
        public GameObject AudioTriggerContainers;
        public GameObject LogoBg;
        public GameObject PauseWindow;
        public ScoreGui MainScreenScore;
        public tk2dSprite ScreenFlashSprite;
        public tk2dSprite RedFlashSprite;
        private WordsGuiManager _windowManager;
        public bool IsDoctorInLevel;
        public bool IsWinGame;
        public bool IsWinGameWithCheat;
        public bool IsLoosedGame;
        /// <summary>
        /// Running total. Each Add*Score method adds to it and to exactly one of the four buckets
        /// below, so the total equals their sum as long as Init and ResetAllScore clear them
        /// together.
        /// </summary>
        private int _score;
        private int _score_kills;
        private int _score_combo;
        private int _score_traps;
        private int _score_escape;
        /// <summary>
        /// Incremented only by AddKilled; the Dead and Busted windows and the game-over analytics
        /// report it.
        /// </summary>
        private int _killed;
        public int CopMaxChaseTimer;
        /// <summary>
        /// Init holds this false while it rebuilds the level, and ShowMessage, ReloadLevel and
        /// QuitLevel clear it again, so CheckPause stops reading the pause input once an end screen
        /// or a scene change has begun.
        /// </summary>
        private bool _canTriggerPause = true;
        /// <summary>
        /// Zero means no seed yet. Init draws a new seed only when this is zero, so a seed copied
        /// from the Photon room, or kept from the previous run, survives the next Init.
        /// </summary>
        private int _currentGameSeed;
        public bool IgnorePauseCheck;
        public bool IgnoreControllCheck;
        public bool Paused;
        public bool Muted;
        public bool GameMessageTriggered;


        public bool IsWorkshop;
        public bool IsWorkshopPlayMode;

        public NpcBase PoliceArrestNpc;

        public UObjectBase invisibleItemSpawner;

        /// <summary>
        /// Bodies the police should look at. AddInvestigationBody keeps it free of duplicates, and
        /// ReSearchInvestigationList rebuilds it from NPC status.
        /// </summary>
        private List<NpcBase> _bodiesToInvestigateList = new List<NpcBase>();

        private StatusBarController statusBarController;

        private bool playCutscene;

        /// <summary>
        /// Time bonus. Init sets it to 3000, and DecreseTimeScore takes 0.01 from it per fixed step
        /// until the level is won. Dead and Busted set it to 0, and WinGame adds its floored value
        /// to the saved score.
        /// </summary>
        public float TimeScore = 3000f;

        /// <summary>
        /// Seconds since Init, summed from Time.deltaTime in CheckPause, which returns before
        /// adding in workshop modes, so it stays at zero there.
        /// </summary>
        public float timeCounter;

        /// <summary>
        /// Set only by WinGame from timeCounter; it feeds the saved level time, analytics and the
        /// under-three-minutes achievement check.
        /// </summary>
        public int FinishTime;

        public TwitchIRC twitchIRC;

        private bool _searchforPause = true;

        private GameObject _deadMessage;
        private GameObject _bustedMessage;
        private GameObject _sirenLightBg;
        public GameObject autosaveLogo;

        private ComboTableController comboTableController;

        private LevelObjectiveController _levelObjectiveController;

        public int currentLevelNum;
        public GuiComboController guiComboController;
        public bool playWorkshopLevel;

        public TextAsset workshopLevelTextAsset;
        public string workshopLevelBack = string.Empty;

        /// <summary>
        /// Runs the queued start-up steps that Init adds after a delay.
        /// </summary>
        private TaskExecutor taskManager = new TaskExecutor();

        public string workshopLevelPath = string.Empty;

        /// <summary>
        /// Filled in Init with the translated, upper-cased text; ReadRawInputToRestart shows it on
        /// the status bar each frame while it is registered.
        /// </summary>
        private string RESTART_STR = string.Empty;

        private KeyboardInputMapper keyboardInputMapper;
        private ScreenInventory screenInventory = new ScreenInventory();
        private ComboController comboController = new ComboController();
        public UpdateUserListController updateUserListController = new UpdateUserListController();
        private TwitchPhraseController twitchPhraseController = new TwitchPhraseController();
        public TwitchPointCoinController twitchPointCoinController = new TwitchPointCoinController();
        private tk2dCamera _cameraMain;
        private bool _isInitedPhoton;

        /// <summary>
        /// GetPlayerId writes 1 here on every call before returning it.
        /// </summary>
        private int _playerId = 1;

        public bool IsFollowPlayer = true;

        /// <summary>
        /// Keys 1 to 4 all start as Common. The analytics calls and the completed-character record
        /// in WinGame read only key 1.
        /// </summary>
        public Dictionary<int, NpcStatusData.PlayerTypeE> localPlayersTypes =
            new Dictionary<int, NpcStatusData.PlayerTypeE>()
            {
                {1, NpcStatusData.PlayerTypeE.Common},
                {2, NpcStatusData.PlayerTypeE.Common},
                {3, NpcStatusData.PlayerTypeE.Common},
                {4, NpcStatusData.PlayerTypeE.Common}
            };

        private List<Item.ItemTemplate> _commonNpcItemsList = new List<Item.ItemTemplate>();
        /// <summary>
        /// Set by ReloadLevel so that ShowMessage ignores any outcome raised during the reload
        /// fade; Init clears it.
        /// </summary>
        private bool isReloading;
        private LevelTimerController _statmenTimer;

        public PhotonView messenger;

        /// <summary>
        /// Holds the last shown outcome so that ShowMessage can drop repeated requests; it is reset
        /// to No inside the fade callbacks of ReloadLevel and QuitLevel.
        /// </summary>
        private ShowMessageE _currentMessage = ShowMessageE.No;

        public FindItemController findItemController = new FindItemController();

        public GameTypeE GameType = GameTypeE.SinglePlayer;

        public GameController()
        {
        }

        public static GameController Instance
        {
            get { return _instance; }
        }

        public tk2dCamera GetMainCamera()
        {
            return _cameraMain;
        }

        /// <summary>
        /// Must run after the level scene has loaded, because it finds objects by name under
        /// AssetRoot, and each container lookup starts from the one found just before it, so the
        /// order of these assignments matters. It resets score, timers and flags, re-registers the
        /// frame callbacks, reads the level number from the save data for story levels, and uses
        /// that number for the credits, zoom, Twitch and tutorial choices. Control and pause stay
        /// blocked until the triggers and helpers exist.
        /// </summary>
        public static void Init()
        {
            // Physics.IgnoreLayerCollision changes a project-wide setting, so repeating it on
            // every Init only sets the same pairs again.
            _instance.IgnoreCollisionMasks();
            if (_instance._currentGameSeed == 0)
            {
                RandomizeGameSeed();
            }

            _instance.AssetRoot = GameObject.Find("AssetRoot");
            _instance.LevelContainer = _instance.AssetRoot.GetChildByName("Level");
            _instance.AstarContainer = _instance.LevelContainer.GetChildByName("Astar");
            _instance.RoomNodesContainer = _instance.AstarContainer.GetChildByName("RoomNodesParent");
            _instance.ObjectsContainer = _instance.LevelContainer.GetChildByName("Objects");
            _instance.DynamicObjectsContainer = _instance.ObjectsContainer.GetChildByName("DynamicZ");
            _instance.WallsContainer = _instance.LevelContainer.GetChildByName("Walls");
            _instance.UObjectsContainer = _instance.LevelContainer.GetChildByName("UObjectsContainer");
            _instance.AudioTriggerContainers = _instance.LevelContainer.GetChildByName("AudioTriggerContainers");
            _instance.UObjectsDynamicContainer = _instance.UObjectsContainer.GetChildByName("DynamicZ");
            _instance.NpcContainer = _instance.LevelContainer.GetChildByName("NpcContainer");
            _instance.GuiContainer = _instance.AssetRoot.GetChildByName("Gui");
            _instance.LogoBg = _instance.GuiContainer.GetChildByName("LogoBg");
            _instance.MainScreenScore = _instance.GuiContainer.GetChildByName("GuiScore").GetComponent<ScoreGui>();
            _instance.ScreenFlashSprite = _instance.GuiContainer.GetChildByName("Flash").GetComponent<tk2dSprite>();
            _instance.RedFlashSprite = _instance.GuiContainer.GetChildByName("RedLight").GetComponent<tk2dSprite>();
            _instance.NewsTipWindow.Init(_instance.GuiContainer.GetChildByName("NewspaperWindow"));
            _instance.statusBarController =
                _instance.GuiContainer.GetChildByName("StatusBarContainer").GetComponent<StatusBarController>();


            // The fallback pause menu is loaded hidden; CheckPause shows it only when
            // GamePauseScrn is missing or not initialised.
            _instance.PauseWindow = GOManager.LoadFromResources("Gui/Menu");
            _instance.PauseWindow.gameObject.SetActive(false);
            _instance.ScreenFlashSprite.gameObject.SetActive(false);

            _instance.screenInventory.Init();

            // Sets the Z values of the whole level root and of the objects container before the
            // per-child Z fixes below, which add to each child's local Z.
            _instance.AssetRoot.gameObject.SetZ(100);
            _instance.ObjectsContainer.gameObject.SetZ(95);
            _instance._deadMessage = GOManager.Load("Gui/Dead");
            _instance._bustedMessage = GOManager.Load("Gui/Busted");
            _instance._sirenLightBg = GOManager.Load("Gui/SirenLightBg");

            // These loops walk the children of the containers found above, so they must come after
            // the lookups.
            _instance.UpdateWallsZIndex();
            _instance.MainScreenScore.Init();
            _instance.MainScreenScore.gameObject.SetActive(true);
            _instance.UpdateUObjectsZIndex();
            _instance.UpdateObjectsZIndex();

            // Story levels start their music and ambience here; workshop modes skip it.
            if (!_instance.IsWorkshop && !_instance.IsWorkshopPlayMode)
            {
                _instance.PlayLevel1Music();
            }

            // Input and pause stay blocked while the level is rebuilt and are turned back on after
            // the triggers and the combo controller are set up.
            _instance._canTriggerPause = false;
            _instance.PlayerCanControll = false;
            _instance.Paused = false;
            _instance.GameMessageTriggered = false;

            // Clears the running score and every bucket so that a reload starts from zero.
            // TimeScore goes back to 3000 and the timers to zero.
            Instance._score = 0;
            _instance.MainScreenScore.UpdateScore();
            Instance._killed = 0;
            Instance.TimeScore = 3000;
            Instance.CopMaxChaseTimer = 300;
            Instance.IsWinGame = false;
            Instance.IsWinGameWithCheat = false;
            Instance._score_kills = 0;
            Instance._score_combo = 0;
            Instance._score_traps = 0;
            Instance._score_escape = 0;
            Instance.timeCounter = 0f;
            Instance.FinishTime = 0;

            // Each callback is removed before it is added, so repeated Init calls never register
            // it twice. NormalUpdate is only removed here and is added back later by the queued
            // task.
            FrameCreator.RemoveFixed(DecreseTimeScore);
            FrameCreator.RemoveNormal(CheckPause);
            FrameCreator.RemoveNormal(NormalUpdate);
            FrameCreator.AddFixed(DecreseTimeScore);
            FrameCreator.AddNormal(CheckPause);
            FrameCreator.RemoveLateUpdate(FollowPlayer);
            FrameCreator.AddLateUpdate(FollowPlayer);
            AudioController.Instance.StopAudio(AudioController.Instance.S_POLICERADIO);
            AudioController.Instance.StopAudio(AudioController.Instance.M_PSYCHO);
            AudioController.Instance.StopAudio(AudioController.Instance.M_MAIN_MENU);
            TargetController.NeedRescanAstar();

            // Level triggers are built for story levels only.
            if (!_instance.IsWorkshop && !_instance.IsWorkshopPlayMode)
            {
                TriggerController.Instance.CreateTriggerListenersAccordinglyToLevel();
            }

            Instance.GetComboController();

            // The level is now playable: control and the pause key come back, and the lost flag is
            // cleared.
            _instance.PlayerCanControll = true;
            _instance._canTriggerPause = true;
            _instance.IsLoosedGame = false;

            // When the game screen exists, four steps are queued behind a Pause(90) and run in
            // this order: publish the Photon ready flag, register NormalUpdate, tell the screen
            // the level is ready, and on non-master clients start every NPC behaviour at once. The
            // master instead waits in NormalUpdate until all players are ready.
            if (App.View.Gui.GameScrn != null)
            {
                _instance.taskManager.Pause(90);

                _instance.taskManager.AddInstantTask(new TaskAction(() => { SetMultiplayerPlayerReady(); }));
                _instance.taskManager.AddInstantTask(new TaskAction(() => { FrameCreator.AddNormal(NormalUpdate); }));
                _instance.taskManager.AddInstantTask(new TaskAction(() => { App.View.Gui.GameScrn.LevelIsInit(); }));
                _instance.taskManager.AddInstantTask(new TaskAction(() =>
                {
                    if (!PhotonNetwork.player.isMasterClient)
                    {
                        NpcController.StartBehaviorAllNpc();
                    }
                }));
            }

            // The objective panel is loaded from Resources on every Init and shows the translated
            // LevelMessage further down.
            _instance._levelObjectiveController =
                GOManager.LoadFromResources("Gui/LevelObjective").GetComponent<LevelObjectiveController>();
            _instance._levelObjectiveController.Init();
            _instance.findItemController.Init();

            // Story levels take the level number from the save data; workshop modes keep whatever
            // value currentLevelNum already has.
            if (!_instance.IsWorkshop && !_instance.IsWorkshopPlayMode)
            {
                var saveGameData = SaveGameController.Instance.GetSaveGameData();
                _instance.currentLevelNum = saveGameData.CurrentLevelNum;
                Debug.Log("_instance.currentLevelNum=" + _instance.currentLevelNum);
            }

            // Credits are shown only when the level has the ShowCredits status and a Credits child
            // exists under the GUI.
            if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.ShowCredits))
            {
                GameObject credits = _instance.GuiContainer.GetChildByName("Credits");

                if (credits != null)
                {
                    credits.SetActive(true);
                }   
            }

            // The autosave indicator is created hidden at (620, 20). WinGame shows it, and
            // PlayWinDanceGameBeh hides it later.
            _instance.autosaveLogo = GOManager.LoadFromResources("Gui/GuiContainer/AutoSaveAnimationSmall");
            _instance.GuiContainer.SetParent(_instance.autosaveLogo);
            _instance.autosaveLogo.SetPosition(new Vector3(620f, 20f, 0), true);
            _instance.autosaveLogo.SetActive(false);
            _instance.comboTableController = new ComboTableController();
            _instance.comboTableController.Init(_instance.GuiContainer);

            _instance._levelObjectiveController.ShowObjectiveText(Lang.Transl(LevelManager.LevelMessage));
            _instance.GuiContainer.SetParent(_instance._levelObjectiveController.gameObject);
            _instance._levelObjectiveController.gameObject.SetZ(0, true);
            _instance._levelObjectiveController.transform.localScale = Vector3.one;
            // FollowPlayer returns early until this camera reference is set.
            _instance._cameraMain = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
            if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.ZoomFactor2x))
            {
                _instance._cameraMain.ZoomFactor = 2f;
            }

            // Twitch chat is initialised for story levels and disabled straight away when the
            // level lacks the TwitchIntegration status.
            if (!_instance.IsWorkshop && !_instance.IsWorkshopPlayMode)
            {
                _instance.twitchIRC = GameObject.Find("TwitchController").GetComponent<TwitchIRC>();
                _instance.twitchIRC.Init();
                TwitchInteractionController.Instance.Init();

                if (!LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TwitchIntegration))
                {
                    TwitchInteractionController.Instance.Disable();
                }
            }

            _instance.guiComboController = new GuiComboController();
            _instance.guiComboController.Init();
            GameOptionsController.Instance.CheckFullscreen();
            _instance.RESTART_STR = Lang.Transl("RESTART").ToUpper();

            // Analytics records the level start with the type of local player 1 and the NPC count
            // from ScoreGui.
            GameAnalyticsController.StartLevelEvent(_instance.currentLevelNum, Instance.localPlayersTypes[1], ScoreGui.GetTotalNpcCount());

            if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TutorialLevel))
            {
                GameAnalyticsController.StartTutorialEvent();

                GameAnalyticsController.PlayTutorialEvent(0);
            }

            // Expanded Twitch mode needs the option, the expanded setting and the level status all
            // at once. It builds Twitch nodes and then updates an existing server connection or
            // opens a new one.
            if (GameOptionsController.Instance.IsTwitchEnable() && GameOptionsController.Instance.IsTwitchExpandedMode() && LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TwitchIntegration))
            {
                TargetController.IterateNodesAndCreateForTwitch();

                if (ServerInteractionController.IsConnected())
                {
                    ServerInteractionController.ChangeConnectionAction(ServerInteractionController.ServerConnectionActionE.Update);
                }
                else
                {
                    ServerInteractionController.ChangeConnectionAction(ServerInteractionController.ServerConnectionActionE.Connect);
                }

                _instance.updateUserListController.Init();
                _instance.twitchPhraseController.Init();

                if (!_instance.IsWorkshop)
                {
                    App.View.Gui.TwitchUsersScrn.Show();
                }
            }

            // CheckPause reads the MenuBack action from this mapper, so it must be found before
            // the first frame after Init.
            _instance.keyboardInputMapper = GameObject.FindGameObjectWithTag("KeyboardMapper")
                .GetComponent<KeyboardInputMapper>();

            // The heart timer GUI starts hidden. InitStatemanTimer shows it only when an
            // AdrenalinKiller player exists. If the container is missing, _statmenTimer keeps its
            // earlier value.
            var guiHeartTimerContainer = GameObject.Find("Gui/HeartGui/HeartTimerContainer");
            if (guiHeartTimerContainer != null)
            {
                _instance._statmenTimer = guiHeartTimerContainer.GetComponent<LevelTimerController>();
                _instance._statmenTimer.gameObject.SetActive(false);
                GameObject.Find("Gui/HeartGui").SetActive(false);
            }

            // Clearing the guard lets InitPhoton create a messenger for the new scene. Clearing
            // isReloading lets ShowMessage work again after a reload.
            _instance._isInitedPhoton = false;
            _instance.isReloading = false;
        }

        /// <summary>
        /// Runs only when at least one player is of type AdrenalinKiller. It shows the timer and
        /// its parent, and starts it with arguments 3 and 0 and with KillStateman as the callback
        /// for when it runs out.
        /// </summary>
        public static void InitStatemanTimer()
        {
            if (NpcController.GetAllPlayersList()
                .Any(e => e.StatusData.PlayerType == NpcStatusData.PlayerTypeE.AdrenalinKiller))
            {
                _instance._statmenTimer.gameObject.SetActive(true);
                _instance._statmenTimer.transform.parent.gameObject.SetActive(true);
                _instance._statmenTimer.Init();
                _instance._statmenTimer.SetLevelTimer(3, 0, KillStateman);
            }
        }

        /// <summary>
        /// Passes the amount straight to the level timer's DecreaseTimer; it assumes
        /// InitStatemanTimer found the timer.
        /// </summary>
        public static void ChangeStatmenTimer(float val)
        {
            _instance._statmenTimer.DecreaseTimer(val);
        }

        /// <summary>
        /// The timer's expiry callback. It does nothing once the level is won. Otherwise, each
        /// living AdrenalinKiller player that has an explosion emitter plays it and is killed, and
        /// a player without an emitter is left alive.
        /// </summary>
        private static void KillStateman()
        {
            if (!Instance.IsWinGame)
            {
                foreach (var npcBase in NpcController.GetAllPlayersList())
                {
                    if (npcBase.StatusData.PlayerType == NpcStatusData.PlayerTypeE.AdrenalinKiller &&
                        NpcStatusDataController.CompareToStatus(npcBase,
                            NpcStatusDataController.StatusE.IsPlayerAndAlive))
                    {
                        var npcComp = npcBase.GetNpcCompsData();

                        if (npcComp != null && npcComp.AdrenalinExplosionEmmiter != null)
                        {
                            npcComp.AdrenalinExplosionEmmiter.PlayEmitter();
                            NpcController.KillNpc(npcBase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list and not a copy, so callers see every later merge, and the Clear
        /// calls in ReloadLevel, QuitLevel and Destruct.
        /// </summary>
        public static List<Item.ItemTemplate> GetCommonNpcItemsList()
        {
            return Instance._commonNpcItemsList;
        }

        /// <summary>
        /// Merges by item id. For example, if the list holds an item with id X and amount 2, adding
        /// another item X with amount 3 raises the stored amount to 5 and does not keep the new
        /// object. A null item is ignored, and the screen inventory is refreshed after each merge
        /// or add.
        /// </summary>
        public static void AddCommonNpcItem(Item.ItemTemplate itemNew)
        {
            if (itemNew == null)
            {
                return;
            }

            Item.ItemTemplate itemTemplateFinded = null;
            if (Instance._commonNpcItemsList.Count > 0)
            {
                itemTemplateFinded =
                    Instance._commonNpcItemsList.FirstOrDefault(e => e.GetItemTid() == itemNew.GetItemTid());
            }

            if (itemTemplateFinded == null)
            {
                Instance._commonNpcItemsList.Add(itemNew);
            }
            else
            {
                itemTemplateFinded.AddAmmountCnt(itemNew.GetAmmountCnt());
            }

            Instance.GetScreenInventory().UpdateItems();
        }

        /// <summary>
        /// Always returns 1; the field is overwritten on every call.
        /// </summary>
        public static int GetPlayerId()
        {
            Instance._playerId = 1;
            return Instance._playerId;
        }

        /// <summary>
        /// Guarded by _isInitedPhoton, so only the first call after Init creates the networked
        /// messenger. The object's name gets the player id appended, and this client requests
        /// ownership of its PhotonView.
        /// </summary>
        public static void InitPhoton()
        {
            if (_instance._isInitedPhoton)
            {
                return;
            }

            Debug.Log("InitPhoton isMasterClient: " + PhotonNetwork.isMasterClient);
            GameObject peerObject = PhotonNetwork.Instantiate("PhotonMessenger", Vector3.zero, Quaternion.identity, 0);
            peerObject.name = peerObject.name + GetPlayerId();
            _instance.messenger = peerObject.GetComponent<PhotonView>();
            _instance.messenger.RequestOwnership();
            _instance._isInitedPhoton = true;
        }

        public static void RandomizeSeedByPhotonPlayer()
        {
        }

        /// <summary>
        /// Publishes the current seed under the key "seed", which ExtractSeedFromPhotonRoom reads
        /// back on other clients.
        /// </summary>
        public static void SetSeedRoomParam()
        {
            ExitGames.Client.Photon.Hashtable param = new ExitGames.Client.Photon.Hashtable();
            param.Add("seed", _instance._currentGameSeed);
            UpdateRoomParams(param);
        }

        /// <summary>
        /// Does nothing when the client is not in a room.
        /// </summary>
        public static void UpdateRoomParams(ExitGames.Client.Photon.Hashtable props)
        {
            if (PhotonNetwork.room != null)
            {
                PhotonNetwork.room.SetCustomProperties(props);
            }
        }

        /// <summary>
        /// Copies the room's "seed" property into _currentGameSeed when the client is connected, in
        /// a room and the key holds a value. Because the value is then non-zero, the next Init
        /// keeps it and does not randomise.
        /// </summary>
        public static void ExtractSeedFromPhotonRoom()
        {
            if (PhotonNetwork.connectedAndReady && PhotonNetwork.room != null)
            {
                var myHashtable = PhotonNetwork.room.customProperties;
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!Extrack properties" + myHashtable);
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!Extrack properties" + myHashtable[0]);
                if (myHashtable.ContainsKey("seed"))
                {
                    object newSeed = null;
                    myHashtable.TryGetValue("seed", out newSeed);

                    Debug.Log("newSeed " + newSeed);
                    if (newSeed != null)
                    {
                        // The unboxing cast needs the stored value to be an int; SetSeedRoomParam
                        // stores one.
                        GameController.Instance._currentGameSeed = (int) newSeed;
                    }
                }
            }
        }

        //--------------------------------------------

        public static void FollowPlayer()
        {
            // Runs in late update. It centres on player 1 in single player, or on the average
            // position of all players otherwise, and eases only the X axis. The final position
            // then comes from the per-background limits below. Any early return leaves the camera
            // where it was.
            if (_instance._cameraMain == null || !Instance.IsFollowPlayer)
            {
                return;
            }

            var oldCamPosition = _instance._cameraMain.transform.position;

            Vector3 playerPos = Vector3.zero;
            // Single player follows only player 1 and stops while that player does not exist.
            if (Instance.GameType == GameTypeE.SinglePlayer)
            {
                //Active only1 PlayerCommon for sigle
                var singlePlayerId = 1;
                if (NpcController.GetPlayer(singlePlayerId) == null)
                {
                    return;
                }

                playerPos = NpcController.GetPlayer(singlePlayerId).GetReyCastPosition();
            }
            else
            {
                // Averages the ray-cast positions of all players: (100, 50) and (300, 150) give
                // (200, 100). With fewer than two players, or any null entry, the frame is
                // skipped. If both sums are zero or negative, the target stays at the origin.
                var sumPosX = 0f;
                var sumPosY = 0f;
                var playersList = NpcController.GetAllPlayersList();
                if (playersList.Count > 1)
                {
                    foreach (var player in playersList)
                    {
                        if(player == null)
                        {
                            return;
                        }
                        var pos = player.GetReyCastPosition();
                        sumPosX += pos.x;
                        sumPosY += pos.y;
                    }

                    if (sumPosX > 0f || sumPosY > 0f)
                    {
                        playerPos.x = sumPosX / playersList.Count;
                        playerPos.y = sumPosY / playersList.Count;
                    }
                }
                else
                {
                    return;
                }
            }

            // Keeps the camera's own Z so that only X and Y follow the players.
            var targetPosition = new Vector3(playerPos.x, playerPos.y,
                _instance._cameraMain.transform.position.z);

            // The target is written and read back through the transform, and then the old position
            // is restored, so the easing below starts from the previous frame's position.
            _instance._cameraMain.transform.position = targetPosition;
            var newCamPosition = _instance._cameraMain.transform.position;
            _instance._cameraMain.transform.position = oldCamPosition;

            // The easing fraction grows with the distance. For a gap of 10 units the fraction is
            // 10 / 50 = 0.2, so the camera moves 2 units this frame, while Y jumps straight to the
            // target.
            float smoothFractionX = Mathf.Abs(newCamPosition.x - oldCamPosition.x)/50;

            _instance._cameraMain.transform.position =
                new Vector3(oldCamPosition.x + (newCamPosition.x - oldCamPosition.x)*smoothFractionX, newCamPosition.y, newCamPosition.z);

            // The last assignment uses only these two values. The eased position reaches the
            // camera only where a background below clamps its X or Y, and everywhere else the
            // camera is placed at (320, 180).
            var limitCamHeight = 180f;
            var limitCamWidth = 320f;

            if (Instance.workshopLevelBack == "DarkCastleWorkshop")
            {
                limitCamHeight = Mathf.Clamp(_instance._cameraMain.transform.position.y, -180f, 540f);
            }

            if (Instance.workshopLevelBack == "PoliceDepartmentWorkshop")
            {
                limitCamHeight = Mathf.Clamp(_instance._cameraMain.transform.position.y, 90f, 270f);
            }

            if (Instance.workshopLevelBack == "PornStudioWorkshop")
            {
                limitCamWidth = Mathf.Clamp(_instance._cameraMain.transform.position.x, 0, 640f);
            }

            // On this background a movable camera clamps the eased Y to -540..900. Otherwise the
            // height is fixed by progress: the roof flag is checked before the first-floor flag,
            // and -540 is used when neither is set.
            if (Instance.workshopLevelBack == "HighScraperWorkshop")
            {
                if (ItemsScenarioManager.MovableCamera)
                {
                    limitCamHeight = Mathf.Clamp(_instance._cameraMain.transform.position.y, -540f, 900f);
                }
                else if (ItemsScenarioManager.HighScrapperPlayerReachedRoof)
                {
                    limitCamHeight = 900f;
                }
                else if (ItemsScenarioManager.HighScrapperPlayerReachedFloor1)
                {
                    limitCamHeight = 185f;
                }
                else
                {
                    limitCamHeight = -540f;
                }
            }

            // Floors both coordinates to whole units. Z stays unchanged.
            _instance._cameraMain.transform.position = new Vector3(Mathf.Floor(limitCamWidth), Mathf.Floor(limitCamHeight),
                _instance._cameraMain.transform.position.z);
        }

        /// <summary>
        /// DateTime.Ticks is a long, and the cast to int keeps its low 32 bits in the default
        /// unchecked context, so the seed may be negative. A zero result would make the next Init
        /// draw a new one.
        /// </summary>
        public static void RandomizeGameSeed()
        {
            _instance._currentGameSeed = (int) DateTime.Now.Ticks;
        }

        public int GetCurrentGameSeed()
        {
            return _instance._currentGameSeed;
        }

        /// <summary>
        /// Adds each NPC in order through the single-NPC overload, so duplicates are skipped in the
        /// same way.
        /// </summary>
        public void AddInvestigationBody(List<NpcBase> npcList)
        {
            foreach (var npc in npcList)
            {
                AddInvestigationBody(npc);
            }
        }

        /// <summary>
        /// An NPC already in the list is skipped entirely. A new entry is marked reported to the
        /// police unless it is a vampire, and is added in either case.
        /// </summary>
        public void AddInvestigationBody(NpcBase npc)
        {
            if (!_bodiesToInvestigateList.Contains(npc))
            {
                if (!npc.StatusData.IsVampire)
                {
                    npc.StatusData.IsReportedToCops = true;
                }

                _bodiesToInvestigateList.Add(npc);
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch with every NPC in the ReportedButNotCovered state. Unlike
        /// AddInvestigationBody, it does not set IsReportedToCops.
        /// </summary>
        public void ReSearchInvestigationList()
        {
            _bodiesToInvestigateList.Clear();
            foreach (var npc in NpcController.GetNpcList())
            {
                if (NpcStatusDataController.CompareToStatus(npc,
                    NpcStatusDataController.StatusE.ReportedButNotCovered))
                {
                    _bodiesToInvestigateList.Add(npc);
                }
            }
        }
        //
        // Ambulance spawn
        //
        public void CheckAmbulance()
        {
            // When no special NPCs exist, any NPC that is not carrying a body loses its
            // UnderInvestigation flag. Then a Doctor vehicle is requested for the reported but
            // uncovered bodies, with at most four doctors per call.
            if (NpcController.GetSpecList().Count <= 0)
            {
                NpcController.GetNpcList().ForEach(e =>
                {
                    if (e.StatusData.CarryingNpc == null)
                    {
                        e.StatusData.UnderInvestigation = false;
                    }
                });
            }

            List<NpcAiController.NpcAiTypeE> listForSpawn = new List<NpcAiController.NpcAiTypeE>();
            int countBodies = NpcController.GetNpcList()
                .Count(e => NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.ReportedButNotCovered));

            if (countBodies > 0)
            {
                // For example, six reported bodies clamp to four, so the spawn list holds four
                // Doctor entries. No vehicle is requested when there are no such bodies.
                countBodies = Mathf.Clamp(countBodies, 0, 4);
                listForSpawn.AddRange(Enumerable.Repeat(NpcAiController.NpcAiTypeE.Doctor, countBodies));
                NpcVehicleBaseAi npcDoctor = NpcVehicleController.Instance.DriveInNpcVehicleSub(NpcVehicleBaseAi.VehicleAiSubTypeE.Doctor, listForSpawn);

                // The vehicle call can return null. When it does not, the vehicle drives out once
                // every NPC it spawned is gone.
                if (npcDoctor != null)
                {
                    npcDoctor.SetDriveOutCondition(NpcVehicleBaseAi.DriveOutConditionE.OnAllSpawnedNpcNull);
                }
            }
        }

        /// <summary>
        /// Returns the live list, which ReloadLevel clears.
        /// </summary>
        public List<NpcBase> GetInvestigationBodyList()
        {
            return _bodiesToInvestigateList;
        }

        //--------------------------------------------

        public static void SwitchMute()
        {
            // Unmuting sets effects to 1 and music to 0.5 instead of restoring earlier volumes.
            Instance.Muted = !Instance.Muted;
            if (Instance.Muted)
            {
                AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Effects, 0);
                AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Music, 0);
            }
            else
            {
                AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Effects, 1);
                AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Music, .5f);
            }
        }

        /// <summary>
        /// Shows LogoBg from alpha 0 and fades it to 1. When the fade finishes, it runs the
        /// callback and then destroys the fader. ReloadLevel and QuitLevel do their teardown in
        /// this callback, so it happens behind an opaque logo.
        /// </summary>
        public static void FadeInLogo(Action onFadeIn)
        {
            var theFader = new Alpha(_instance.LogoBg);
            theFader.SetAlpha(0);
            _instance.LogoBg.SetActive(true);
            theFader.OnFadeOut = () =>
            {
                if (onFadeIn != null)
                {
                    onFadeIn();
                }

                theFader.Destruct();
            };

            theFader.FadeOut(1, 10);
        }

        /// <summary>
        /// The reverse of FadeInLogo: it starts at alpha 1, fades to 0, hides LogoBg, then runs the
        /// callback and destroys the fader.
        /// </summary>
        public static void FadeOutLogo(Action onFadeOut)
        {
            var theFader = new Alpha(_instance.LogoBg);
            theFader.SetAlpha(1);
            _instance.LogoBg.SetActive(true);
            theFader.OnFadeOut = () =>
            {
                _instance.LogoBg.SetActive(false);
                if (onFadeOut != null)
                {
                    onFadeOut();
                }

                theFader.Destruct();
            };

            theFader.FadeOut(0, 10, 10);
        }

        public static void CheckPause()
        {
            if (_instance.IsWorkshop || _instance.IsWorkshopPlayMode)
            {
                return;
            }

            // The counter grows even while paused, because it runs before the pause checks below.
            _instance.timeCounter += Time.deltaTime;

            // IgnorePauseCheck suppresses only one frame, because it is cleared on every early
            // return. The pause input is read only while _canTriggerPause is true, no pause is
            // open, and the shadow overlay is hidden.
            if (_instance.IgnorePauseCheck || _instance.Paused || !_instance._canTriggerPause || App.View.Gui.Shadow.IsShow())
            {
                _instance.IgnorePauseCheck = false;
                return;
            }

            // Either the keyboard MenuBack action or the Menu button of the active InControl
            // device opens the pause.
            var isPause = _instance.keyboardInputMapper.GetAction(GameEventE.MenuBack) ||
                          (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.MenuWasPressed);
            if (isPause)
            {
                // The pause screen is preferred when it exists and is initialised; otherwise the
                // fallback window from Init is shown.
                if (App.View.Gui.GamePauseScrn != null && App.View.Gui.GamePauseScrn.IsInit())
                {
                    App.View.Gui.GamePauseScrn.Show();
                }
                else
                {
                    _instance.PauseWindow.SetActive(true);
                }
                // The MenuBack action is consumed so that the press that opened the pause is not
                // read again by other code.
                _instance.keyboardInputMapper.RemoveAction(GameEventE.MenuBack);
                _instance.Paused = true;
            }
        }

        /// <summary>
        /// Only shows the fallback window and sets the flag; GamePauseScrn is not touched here.
        /// </summary>
        public void Pause()
        {
            _instance.PauseWindow.SetActive(true);
            _instance.Paused = true;  
        }

        public void Play()
        {
            _instance.PauseWindow.SetActive(false);
            _instance.Paused = false;                
        }

        public int GetScore()
        {
            return _instance._score;
        }

        public int GetKilled()
        {
            return _instance._killed;
        }

        /// <summary>
        /// Registered as a fixed-step callback in Init. After 1000 fixed steps, TimeScore has
        /// dropped from 3000 to 2990. It stops once IsWinGame is set.
        /// </summary>
        public static void DecreseTimeScore()
        {
            if (!_instance.IsWinGame)
            {
                Instance.TimeScore = Instance.TimeScore - 0.01f;
            }
        }

        /// <summary>
        /// Kill points go to the total and the kills bucket. The score GUI is refreshed before the
        /// popup is shown.
        /// </summary>
        public void AddScore(int score, string text = "", NpcBase player = null)
        { 
            _instance._score += score;
            _instance._score_kills += score;
            _instance.MainScreenScore.UpdateScore();
            ShowPlayerScore(score, text, player);
        }

        /// <summary>
        /// Clears the total, the kill count and all four buckets, but leaves TimeScore as it is.
        /// </summary>
        public void ResetAllScore()
        {
            _instance._score = 0;
            _instance._killed = 0;
            _instance._score_kills = 0;
            _instance._score_combo = 0;
            _instance._score_traps = 0;
            _instance._score_escape = 0;
            _instance.MainScreenScore.UpdateScore();
        }

        /// <summary>
        /// Combo points go to the total and the combo bucket and are passed to
        /// ShowPlayerComboScore, not to ShowPlayerScore.
        /// </summary>
        public void AddComboScore(int score, string text = "")
        {
            _instance._score += score;
            _instance._score_combo += score;
            _instance.MainScreenScore.UpdateScore();
            ShowPlayerComboScore(score, text);
        }

        public void AddScoreTraps(int score, string text = "", NpcBase player = null)
        {
            _instance._score += score;
            _instance._score_traps += score;
            _instance.MainScreenScore.UpdateScore();
            ShowPlayerScore(score, text, player);
        }

        public void AddScoreEscape(int score, string text = "", NpcBase player = null)
        {
            _instance._score += score;
            _instance._score_escape += score;
            _instance.MainScreenScore.UpdateScore();
            ShowPlayerScore(score, text, player);
        }

        /// <summary>
        /// Without a player, every non-null player shows the popup; otherwise only the given player
        /// does.
        /// </summary>
        public void ShowPlayerScore(int score, string text, NpcBase player = null)
        {
            if (player == null)
            {
                foreach (var playerNpc in NpcController.GetAllPlayersList())
                {
                    if (playerNpc != null)
                    {
                        playerNpc.ShowPoints(score, text);
                    }
                }
            }
            else
            {
                player.ShowPoints(score, text);
            }
        }

        public void ShowPlayerComboScore(int score, string text)
        {
        }

        public void AddKilled()
        {
            _instance._killed++;
        }

        #region game messages

        /// <summary>
        /// Does nothing until Init has loaded the autosave logo.
        /// </summary>
        private void ShowAutoSaveLogo(bool state)
        {
            if (_instance.autosaveLogo != null)
            {
                _instance.autosaveLogo.SetActive(state);
            }
        }

        /// <summary>
        /// Kills every NPC that is not a player, then wins the level and starts the win dance.
        /// </summary>
        public void WinTimerGame()
        {
            NpcController.GetNpcList().ForEach(e =>
                {
                    if (!e.StatusData.IsPlayer)
                    {
                        e.Kill();
                    }
                }
            );
            WinGame();
            Instance.PlayWinDanceGameBeh();
        }

        /// <summary>
        /// The Dead message is shown only when NpcController reports that the player is the last
        /// one.
        /// </summary>
        public void LooseGame()
        {
            if (NpcController.CheckIsPlayerLast())
            {
                this.ShowMessage(ShowMessageE.Dead);
            }
        }

        /// <summary>
        /// Records the win: it sets the finish time, saves score and completion unless the win came
        /// from a cheat, advances the save to the next level and saves it. It then shows the
        /// autosave logo and blocks player control. Setting IsWinGame stops the time decay and the
        /// AdrenalinKiller timer.
        /// </summary>
        public void WinGame()
        {
            if (_instance.IsWorkshopPlayMode)
            {
                return;
            }

            // The cast applies to timeCounter before the multiplication, so 125.7 seconds gives
            // 125 × 60 = 7500.
            _instance.FinishTime = (int) _instance.timeCounter*60;

            if (GameOptionsController.Instance.IsTwitchEnable())
            {
                App.View.Gui.TwitchUsersScrn.Hide();
            }

            _instance.IsWinGame = true;

            // QuitLevel only starts a fade, so the rest of this method still runs afterwards.
            if (playWorkshopLevel && _instance.currentLevelNum == 0)
            {
                QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenWorkshopMainScreen, "MainMenu");
            }

            if (_instance.currentLevelNum == 21)
            {
                var achievementController = AchievementController.AchievementController.Instance;
                achievementController.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.CompleteLevelVanKiller);
            }

            //Add level to saved and set next
            if (SaveGameController.Instance.GetSaveGameData() != null)
            {
                GameAnalyticsController.WinLevelEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, Instance.localPlayersTypes[1], _instance.FinishTime, _score, ScoreGui.GetTotalNpcCount());

                if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TutorialLevel))
                {
                    GameAnalyticsController.PlayTutorialEvent(3);
                    GameAnalyticsController.CompleteTutorialEvent();
                }

                var savedLevel = SaveGameController.Instance.GetSaveGameData().GetCurrentLevelData();

                // A cheat win records no character, time, score or achievements, but NextLevel and
                // Save below still run.
                if (savedLevel != null && !Instance.IsWinGameWithCheat)
                {
                    savedLevel.AddCompletedCharacter(Instance.localPlayersTypes[1]);

                    savedLevel.Time = _instance.FinishTime;

                    // The saved score is the running score plus the floored time bonus. For
                    // example, a score of 1200 with 2950.4 time left saves 1200 + 2950 = 4150.
                    var score = _instance._score + (int) Mathf.Floor(Instance.TimeScore);
                    savedLevel.Score = score;
                    // FinishTime is whole seconds × 60, so this passes below 180 whole seconds:
                    // 179.9 s gives 10740 and passes, while 180.0 s gives 10800 and fails. The
                    // achievement family depends on the IsGOG option.
                    if (_instance.FinishTime < 10800 && LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.CanBeCompletedIn3Min))
                    {
                        if (!GameOptionsController.Instance.IsGOG)
                        {
                            AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.CompleteLevelIn3Min);
                        }
                        else
                        {
                            AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.GOG.GOGStatsAndAchievements.EClientGameState.CompleteLevelIn3Min);
                        }
                    }

                    if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.CanProcessFinishLevelAchievements))
                    {
                        AchievementController.AchievementController.Instance.ProcessAchievementFinishLevel();
                    }
                }

                // Runs for every win while save data exists, including cheat wins.
                SaveGameController.Instance.GetSaveGameData().NextLevel();
            }

            SaveGameController.Instance.Save();
            ShowAutoSaveLogo(true);
            TwitchInteractionController.Instance.Destruct();

            // Read after NextLevel has run. On level 13 the save is reset to level 1, the entry
            // point is updated and saved, and the game quits to the title menu.
            if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 13)
            {
                SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
                SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
                AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
                SaveGameController.Instance.Save();

                QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu, "MainMenu");
            }

            // Player control is switched off through NpcController, separately from the
            // PlayerCanControll field.
            NpcController.CanPlayerControll(false);
        }

        /// <summary>
        /// Every player becomes unstunnable and unkillable. The first player that has an AI
        /// component and is neither dead nor arrested gets the win dance and a timer of 250 that
        /// hides the autosave logo, and the other eligible players get the additional dance. When
        /// no player qualifies, the Score message is shown directly and the logo is hidden.
        /// </summary>
        public void PlayWinDanceGameBeh()
        {
            var check = false;
            foreach (var player in NpcController.GetAllPlayersList())
            {
                player.StatusData.IsStunable = false;
                player.StatusData.IsKillable = false;
                if (player.BaseAiComp != null && !player.StatusData.IsDead && !player.StatusData.IsArrested)
                {
                    if (!check)
                    {
                        player.AddTimer(250, () =>
                        {
                            ShowAutoSaveLogo(false);
                        }, true);

                        BehaviourController.LoadAndRunTree(player.BaseAiComp, BehaviourController.TreeBehE.PlayerWinDanceBeh);
                    }
                    else
                    {                    
                        BehaviourController.LoadAndRunTree(player.BaseAiComp, BehaviourController.TreeBehE.PlayerDanceAdditionalBeh);
                    }
                    check = true;
                }
            }

            if (!check)
            {
                ShowMessage(ShowMessageE.Score);
                ShowAutoSaveLogo(false);
            }
        }

        #endregion

        #region "Newspaper"

        /// <summary>
        /// Only selects the tip content; ShowNewsPaperTip displays it.
        /// </summary>
        public void SetNewsPaperTip(NewspaperMessage.NewsTipE messageTid)
        {
            NewsTipWindow.UpdatePaperToTip(messageTid);
        }

        public void ShowNewsPaperTip()
        {
            // The tip is shown only while the player can both use things and control the
            // character.
            if (NewsTipWindow != null && this.PlayerCanUse && this.PlayerCanControll)
            {
                NewsTipWindow.ShowMessage();
            }
        }

        public void HideNewsPaperTip()
        {
            if (NewsTipWindow != null)
            {
                NewsTipWindow.HideMessage();
            }
        }

        #endregion

        #region "Message screen"

        /// <summary>
        /// Only shows the flash sprite; Init hides it again.
        /// </summary>
        public void ActivateScreenRainbow()
        {
            _instance.ScreenFlashSprite.gameObject.SetActive(true);
        }

        /// <summary>
        /// Any running tween on the sprite is killed first so that repeated flashes do not overlap.
        /// The red colour reaches full alpha in 0.2 s, and the fade-out chain then starts.
        /// </summary>
        public void ActivateRedFlash()
        {
            HOTween.Kill(_instance.RedFlashSprite);
            _instance.RedFlashSprite.gameObject.SetActive(true);
            HOTween.To(_instance.RedFlashSprite, .2f,
                new TweenParms().Prop("color", new Color(1f, 0, 0, 1)).Ease(EaseType.Linear)
                    .OnComplete(DeactivateRedFlash));
        }

        /// <summary>
        /// Fades the alpha back to 0 over 1 s with a bouncing ease and hides the sprite once the
        /// tween finishes.
        /// </summary>
        public void DeactivateRedFlash()
        {
            HOTween.Kill(_instance.RedFlashSprite);
            HOTween.To(_instance.RedFlashSprite, 1f,
                new TweenParms().Prop("color", new Color(1f, 0, 0, 0)).Ease(EaseType.EaseInOutBounce)
                    .OnComplete(() => { _instance.RedFlashSprite.gameObject.SetActive(false); }));
        }

        #endregion

        /// <summary>
        /// Chooses the music by the PlayedLevelNum in the save data and loops both music and
        /// ambience.
        /// </summary>
        public void PlayLevel1Music()
        {
            int curLevel = SaveGameController.Instance.GetSaveGameData().PlayedLevelNum;
            AudioController.Instance.PlayAudio(AudioController.Instance.GetMusicAcordingLevel(curLevel),
                AudioController.ChannelTypeE.Music, true, false, false);
            AudioController.Instance.PlayAudio(AudioController.Instance.GetAmbientAcordingLevel(),
                AudioController.ChannelTypeE.Ambients, true, false, false);
        }

        /// <summary>
        /// Each dynamic UObject's Z becomes its FixZIndex value plus 0.55; the object's current Z
        /// is not added.
        /// </summary>
        public void UpdateUObjectsZIndex()
        {
            for (int i = 0; i < _instance.UObjectsDynamicContainer.transform.childCount; i++)
            {
                Transform childTransform = _instance.UObjectsDynamicContainer.transform.GetChild(i);
                float zIndex = GOManager.FixZIndex(childTransform);

                childTransform.gameObject.SetZ(zIndex + 0.55f);
            }
        }

        /// <summary>
        /// Adds the FixZIndex value to each dynamic object's own local Z, so repeated calls keep
        /// raising it.
        /// </summary>
        public void UpdateObjectsZIndex()
        {
            for (int i = 0; i < _instance.DynamicObjectsContainer.transform.childCount; i++)
            {
                Transform childTransform = _instance.DynamicObjectsContainer.transform.GetChild(i);
                float zIndex = GOManager.FixZIndex(childTransform);

                childTransform.gameObject.SetZ(childTransform.localPosition.z + zIndex);
            }
        }

        /// <summary>
        /// Like UpdateObjectsZIndex, but 0.01 lower, so a wall with the same fixed index as an
        /// object gets a slightly smaller Z.
        /// </summary>
        public void UpdateWallsZIndex()
        {
            for (int i = 0; i < _instance.WallsContainer.transform.childCount; i++)
            {
                Transform childTransform = _instance.WallsContainer.transform.GetChild(i);
                float zIndex = GOManager.FixZIndex(childTransform);

                childTransform.gameObject.SetZ(childTransform.localPosition.z + zIndex - 0.01f);
            }
        }

        /// <summary>
        /// Turns off physics contacts between layer 9 and layers 9, 12, 8 and 14; the meaning of
        /// each layer comes from the project settings.
        /// </summary>
        public void IgnoreCollisionMasks()
        {
            Physics.IgnoreLayerCollision(9, 9);
            Physics.IgnoreLayerCollision(9, 12);
            Physics.IgnoreLayerCollision(9, 8);
            Physics.IgnoreLayerCollision(9, 14);
        }

        /// <summary>
        /// Creates a new copy of the siren overlay on each call.
        /// </summary>
        public void ShowLightsOverlay()
        {
            GOManager.Instantiate(_instance._sirenLightBg);
        }

        /// <summary>
        /// Shows one end-of-level outcome. Dead and Busted stop control, zero the time bonus, open
        /// a restart window that reloads with a new seed, and may grant the one-survivor
        /// achievement. Score routes to a cutscene or the win screen. The method does nothing in
        /// workshop play mode, during a reload, or when the same outcome is already showing.
        /// </summary>
        public void ShowMessage(ShowMessageE message)
        {
            Debug.Log("GameController.ShowMessageE.Score" + message);
            if (_instance.IsWorkshopPlayMode || _instance.isReloading)
            {
                return;
            }

            Debug.Log("ShowMessage " + message + " " + _windowManager);
            if (_currentMessage == message)
            {
                return;
            }

            // The outcome is stored before any other work, so a second call during the transition
            // is dropped. The fog, the newspaper tip and any earlier window are removed.
            _currentMessage = message;
            LevelManager.DestructWarFog();
            HideNewsPaperTip();

            if (_windowManager != null)
            {
                _windowManager.Destruct();
            }

            // The pause key, the score GUI, the combo clip and any open pause window are all
            // turned off for the end screen.
            _instance._canTriggerPause = false;
            _instance.MainScreenScore.gameObject.SetActive(false);
            _instance.guiComboController.Clip.SetActive(false);

            _instance.PauseWindow.SetActive(false);
            _instance.Paused = false;

            var restartStr = Lang.Transl("PRESS ANY KEY TO RESTART").ToUpper();

            var countNpc = ScoreGui.GetTotalNpcCount();

            // Death zeroes the time bonus and marks the level lost before the window is built. The
            // restart callback reloads the level with a new seed.
            if (message == ShowMessageE.Dead)
            {
                GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, Instance.localPlayersTypes[1], _instance.FinishTime, _score, "death", GetKilled(), countNpc);
                _instance.GameMessageTriggered = true;
                Instance.TimeScore = 0;
                _instance.PlayerCanControll = false;
                Instance.IsLoosedGame = true;

                _windowManager = GOManager.Instantiate(_instance._deadMessage).GetComponent<WordsGuiManager>();
                _windowManager.PlayMessage(ShowMessageE.Dead, _killed, countNpc);
                _windowManager.SetContinueMessage(restartStr);
                _windowManager.OnCompleteAndPressButton = () => { ReloadLevel(true); };
                // The achievement is granted when exactly one live killable NPC remains. The IsGOG
                // option picks the achievement family.
                if (NpcController.GetLiveKillableNpcCount() == 1)
                {
                    if (!GameOptionsController.Instance.IsGOG)
                    {
                        AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
                    }
                    else
                    {
                        AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.GOG.GOGStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
                    }
                }
            }
            else if (message == ShowMessageE.Busted)
            {
                // Same as Dead apart from the analytics reason, the busted window, and removing
                // the raw restart handler first.
                GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, Instance.localPlayersTypes[1], _instance.FinishTime, _score, "arest", GetKilled(), countNpc);
                RemoveReadRawInputToRestart();
                _instance.GameMessageTriggered = true;
                Instance.TimeScore = 0;
                _instance.PlayerCanControll = false;
                Instance.IsLoosedGame = true;

                _windowManager = GOManager.Instantiate(_instance._bustedMessage).GetComponent<WordsGuiManager>();
                _windowManager.PlayMessage(ShowMessageE.Busted, _killed, countNpc);
                _windowManager.SetContinueMessage(restartStr);
                _windowManager.OnCompleteAndPressButton = () => { ReloadLevel(true); };
                if (NpcController.GetLiveKillableNpcCount() == 1)
                {
                    if (!GameOptionsController.Instance.IsGOG)
                    {
                        AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
                    }
                    else
                    {
                        AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.GOG.GOGStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
                    }
                }
            }
            else if (message == ShowMessageE.Score)
            {
                // A negative time bonus is clamped to 0 for the score screen. The cutscene choice
                // depends on the save's PlayedLevelNum.
                _instance.GameMessageTriggered = true;
                if (Instance.TimeScore < 0)
                {
                    Instance.TimeScore = 0;
                }

                ScoreGui.ResetCounter();

                GetCutSceneFromLevel();
                if (playCutscene)
                {
                    // After level 0 the save moves to level 1 and the cutscene scene loads
                    // directly, with no win screen.
                    if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 0)
                    {
                        SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
                        SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
                        SaveGameController.Instance.Save();
                        QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenGame, "cutscene");
                    }
                    else if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 12)
                    {
                        // After level 12 the game-complete achievement is granted, the save moves
                        // to level 13, and the cutscene scene loads with that level as the entry
                        // point.
                        if (!GameOptionsController.Instance.IsGOG)
                        {
                            AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.SteamStatsAndAchievements.EClientGameState.CompleteGame);
                        }
                        else
                        {
                            AchievementController.AchievementController.Instance.ProcessAchievement(AchievementController.GOG.GOGStatsAndAchievements.EClientGameState.CompleteGame);
                        }
                        
                        
                        SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 13;
                        SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 13;
                        SaveGameController.Instance.Save();
                        AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
                        
                        QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenGame, "cutscene");
                    }
                    else
                    {
                        // Other cutscene levels show the win screen first; its continue button
                        // goes to the board screen through the cutscene scene.
                        App.View.Gui.ShowScreen(App.View.Gui.ScreenType.WinScreen);
                        App.View.Gui.WinScrn.OnContinue = () => { QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "cutscene"); };
                    }
                }
                else
                {
                    // Levels without a cutscene show the win screen, and continue calls QuitLevel
                    // with its defaults: the board screen in MainMenu.
                    App.View.Gui.ShowScreen(App.View.Gui.ScreenType.WinScreen);
                    App.View.Gui.WinScrn.OnContinue = () => { QuitLevel(); };
                }
            }

            // Only the Dead and Busted branches create a new window. It is given unit scale and Z
            // 0 and linked with GuiContainer through SetParent.
            if (_windowManager != null && _windowManager.gameObject != null)
            {
                _windowManager.transform.localScale = Vector3.one;
                _instance.GuiContainer.SetParent(_windowManager.gameObject);
                _windowManager.gameObject.SetZ(0, true);
            }
        }

        /// <summary>
        /// Replays the current level. It stores currentLevelNum as both the current and the played
        /// level, saves, and stops Twitch, server and restart input. Behind the logo fade it
        /// optionally draws a new seed, destroys all NPCs, weapons, targets, objects and GUI
        /// helpers, and reloads a scene, after which Init must run again.
        /// </summary>
        public void ReloadLevel(bool randomizeSeed)
        {
            LevelManager.DestructWarFog();
            // From here on ShowMessage ignores every outcome until Init clears this flag.
            _instance.isReloading = true;
            _instance.PauseWindow.SetActive(false);
            _instance.Paused = false;
            _instance._canTriggerPause = false;
            _instance.GameMessageTriggered = true;
            _commonNpcItemsList.Clear();

            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = _instance.currentLevelNum;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = _instance.currentLevelNum;
            AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
            SaveGameController.Instance.Save();
            ScoreGui.ResetCounter();
            TriggerController.Clear();
            TwitchInteractionController.Instance.Destruct();
            RemoveReadRawInputToRestart();
            _instance.updateUserListController.Destruct();
            _instance.twitchPointCoinController.Destruct();

            if (ServerInteractionController.IsConnected())
            {
                ServerInteractionController.Reset();
            }

            FadeInLogo(() =>
            {
                // Passing false keeps the current seed, so the level is rebuilt with the same
                // random layout inputs.
                if (randomizeSeed)
                {
                    RandomizeGameSeed();
                }

                _instance.PlayerCanAttack = true;
                _instance.PlayerCanUse = true;
                _instance.PlayerCanControll = true;

                Instance.PoliceArrestNpc = null;

                NpcController.GetAllPlayersList().ForEach(e => e.GetInventory().ClearInventory());

                NpcController.DestroyAllNpc();
                DamageController.DestroyAllWeaponInst();
                TargetController.DestroyAllTarget();
                UObjectsController.DestroyAllUObject();
                NpcVehicleController.Instance.DestroyAllUObject();
                TargetTweenController.Instance.ResetTargetTweenController();

                screenInventory.Destruct();
                comboController.Destruct();
                NewsTipWindow.Destruct();
                _instance._bodiesToInvestigateList.Clear();
                _instance.findItemController.Destruct();
                NewsTipWindow.Reset();
                AudioController.Instance.ResetController();
                AreaManager.Destruct();
                _instance.guiComboController.Destruct();
                // Runs after every destroy call so that assets they released can be unloaded.
                Resources.UnloadUnusedAssets();

                // Cleared so that the reloaded level can show its outcome again.
                _instance._currentMessage = ShowMessageE.No;

                // When the pause screen is initialised, the level is rebuilt through MainMenu with
                // OpenGame; otherwise the "test2" scene is loaded directly.
                if (App.View.Gui.GamePauseScrn != null && App.View.Gui.GamePauseScrn.IsInit())
                {
                    AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
                    Application.LoadLevel("MainMenu");
                }
                else
                {
                    Application.LoadLevel("test2");
                }
            });
        }

        /// <summary>
        /// Leaves the level for another scene. It stops the pause, triggers, Twitch and server,
        /// clears the skyscraper progress flags and the workshop background, and leaves the Photon
        /// room. Behind the logo fade it tears down the level and loads sceneName with destination
        /// stored as the loader action.
        /// </summary>
        public void QuitLevel(AppLoaderMainMenu.AppLoaderAction destination = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, string sceneName = "MainMenu")
        {
            _instance.PauseWindow.SetActive(false);
            _instance.Paused = false;
            _instance._canTriggerPause = false;
            _instance.GameMessageTriggered = true;
            _commonNpcItemsList.Clear();

            ScoreGui.ResetCounter();
            TriggerController.Clear();
            TwitchInteractionController.Instance.Destruct();
            RemoveReadRawInputToRestart();
            _instance.updateUserListController.Destruct();
            _instance.twitchPointCoinController.Destruct();
            ItemsScenarioManager.HighScrapperPlayerReachedFloor1 = false;
            ItemsScenarioManager.HighScrapperPlayerReachedRoof = false;
            Instance.workshopLevelBack = string.Empty;

            // Quitting a story level to the title menu while level 13 is saved resets the save to
            // level 1.
            if (!Instance.IsWorkshop && !Instance.IsWorkshopPlayMode &&
                destination.Equals(AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu))
            {
                if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 13)
                {
                    SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
                    SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
                    SaveGameController.Instance.Save();
                }
            }

            if (ServerInteractionController.IsConnected())
            {
                ServerInteractionController.Reset();
            }

            AppLoaderMainMenu.PhotonConnectionManager.QuitRoom();

            FadeInLogo(() =>
            {
                _instance.PlayerCanAttack = true;
                _instance.PlayerCanUse = true;
                _instance.PlayerCanControll = true;

                Instance.PoliceArrestNpc = null;

                // Workshop sessions keep the player inventories, while story levels clear them.
                if (!Instance.IsWorkshop)
                {
                    NpcController.GetAllPlayersList().ForEach(e => e.GetInventory().ClearInventory());
                }

                NpcController.DestroyAllNpc();
                DamageController.DestroyAllWeaponInst();
                TargetController.DestroyAllTarget();
                UObjectsController.DestroyAllUObject();
                NpcVehicleController.Instance.DestroyAllUObject();
                TargetTweenController.Instance.ResetTargetTweenController();

                _instance.findItemController.Destruct();
                NewsTipWindow.Reset();
                AudioController.Instance.ResetController();

                screenInventory.Destruct();
                comboController.Destruct();
                AreaManager.Destruct();
                _instance.guiComboController.Destruct();

                // Playing a workshop level drops the cached level data, so the next load reads it
                // again.
                if (_instance.playWorkshopLevel)
                {
                    LevelManager.LastLoadedData = null;
                }

                SpawnerController.Destruct();
                _instance._currentMessage = ShowMessageE.No;
                // The loader action must be stored before the scene loads, because the loader
                // reads it on start.
                AppLoaderMainMenu.appLoaderAction = destination;
                Application.LoadLevel(sceneName);
            });
        }

        /// <summary>
        /// Clears the menu input context and resets audio before loading the cutscene scene in
        /// CutsceneMenu mode.
        /// </summary>
        public void CutsceneFromMenu()
        {
            MenuInputManager.Instance.SetMenuContext(null);
            AudioController.Instance.ResetController();
            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.CutsceneMenu;
            Application.LoadLevel("cutscene");
        }

        /// <summary>
        /// Does nothing without an arrest target. Otherwise every NPC within 200 of it that has the
        /// CanPointToKiller status points at it.
        /// </summary>
        public void PointEveryoneToKiller()
        {
            if (PoliceArrestNpc == null)
            {
                return;
            }

            var nearbyNpcList = NpcController.GetNearbyNpcList(PoliceArrestNpc, 200,
                NpcStatusDataController.StatusE.CanPointToKiller, true);

            foreach (var nearbyNpc in nearbyNpcList)
            {
                NpcController.PointFingerToKiller(nearbyNpc, PoliceArrestNpc);
            }
        }

        /// <summary>
        /// Clears the handcuffs flag on every NPC, not only the arrested one, and forgets the
        /// arrest target.
        /// </summary>
        public void NullPoliceArrestNpc()
        {
            NpcController.GetNpcList().ForEach(npc => { npc.StatusData.IsHandcuffs = false; });
            Instance.PoliceArrestNpc = null;
        }

        /// <summary>
        /// The same teardown as the fade callbacks in ReloadLevel and QuitLevel, run at once, with
        /// no fade, scene load, save change or flag reset.
        /// </summary>
        public void Destruct()
        {
            LevelManager.DestructWarFog();
            ScoreGui.ResetCounter();
            TriggerController.Clear();
            _commonNpcItemsList.Clear();
            TwitchInteractionController.Instance.Destruct();

            NpcController.DestroyAllNpc();
            DamageController.DestroyAllWeaponInst();
            TargetController.DestroyAllTarget();
            UObjectsController.DestroyAllUObject();
            NpcVehicleController.Instance.DestroyAllUObject();
            TargetTweenController.Instance.ResetTargetTweenController();

            NewsTipWindow.Reset();
            AudioController.Instance.ResetController();

            screenInventory.Destruct();
            comboController.Destruct();
            AreaManager.Destruct();
            _instance.guiComboController.Destruct();
        }

        public ScreenInventory GetScreenInventory()
        {
            return screenInventory;
        }

        public ComboController GetComboController()
        {
            return comboController;
        }

        public void SetPoliceArrestNpc(NpcBase npc)
        {
            Instance.PoliceArrestNpc = npc;
        }

        public StatusBarController GetStatusBarConroller()
        {
            return _instance.statusBarController;
        }

        public ComboTableController ComboTableController
        {
            get { return comboTableController; }
        }

        /// <summary>
        /// Maps the save's PlayedLevelNum to a cutscene for levels 0 to 12 and 22 to 25. For any
        /// other level, playCutscene stays false and EnterPointCutscene.Cutscene keeps its earlier
        /// value.
        /// </summary>
        public void GetCutSceneFromLevel()
        {
            playCutscene = false;
            Debug.Log("GetCutSceneFromLevel=" + SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
            switch (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum)
            {
                case 0:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.FirstMurder;
                    playCutscene = true;
                    break;
                case 1:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.BikersRide;
                    playCutscene = true;
                    break;
                case 2:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.BusToVegas;
                    playCutscene = true;
                    break;
                case 3:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.PavementWalk;
                    playCutscene = true;
                    break;
                case 4:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.RoadAccident;
                    playCutscene = true;
                    break;
                case 5:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.SinkingYacht;
                    playCutscene = true;
                    break;
                case 6:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.PartyBus;
                    playCutscene = true;
                    break;
                case 7:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.ForestCrash;
                    playCutscene = true;
                    break;
                case 8:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.AmbulanceTrip;
                    playCutscene = true;
                    break;
                case 9:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Halloween;
                    playCutscene = true;
                    break;
                case 10:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Drugged;
                    playCutscene = true;
                    break;
                case 11:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Campus;
                    playCutscene = true;
                    break;
                case 12:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Underground;
                    playCutscene = true;
                    break;
                case 22:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.InPoliceStation;
                    playCutscene = true;
                    break;
                case 23:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.WithCop;
                    playCutscene = true;
                    break;
                case 24:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.SelfAnalysis;
                    playCutscene = true;
                    break;
                case 25:
                    EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.DumpTheMask;
                    playCutscene = true;
                    break;
            }

            Debug.Log("EnterPointCutscene.Cutscene=" + EnterPointCutscene.Cutscene + " playCutscene=" + playCutscene);
        }

        public int ScoreKills
        {
            get { return _score_kills; }
        }

        public int ScoreCombo
        {
            get { return _score_combo; }
        }

        public int ScoreTraps
        {
            get { return _score_traps; }
        }

        public int ScoreEscape
        {
            get { return _score_escape; }
        }

        /// <summary>
        /// The cast truncates toward zero, so 2950.9 gives 2950, the same as the floor WinGame uses
        /// for non-negative values.
        /// </summary>
        public int ScoreTimeBonus
        {
            get { return (int) TimeScore; }
        }

        /// <summary>
        /// Runs each frame while registered. It skips when in workshop play mode, while the pause
        /// screen is showing, or once an end message has fired, and otherwise shows the restart
        /// sign again. R, Return or Action1 on the active device logs a game over with reason
        /// "arest" and reloads with a new seed.
        /// </summary>
        public void ReadRawInputToRestart()
        {
            if (Instance.IsWorkshopPlayMode || App.View.Gui.GamePauseScrn.IsShow() || Instance.GameMessageTriggered)
            {
                return;
            }

            Instance.GetStatusBarConroller().ShowReloadLevelSign(_instance.RESTART_STR);
            if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Return) ||
                (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.Action1.WasPressed))
            {
                var countNpc = ScoreGui.GetTotalNpcCount();
                GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, Instance.localPlayersTypes[1], _instance.FinishTime, _score, "arest", GetKilled(), countNpc);
                _instance.ReloadLevel(true);
                Debug.Log("reload level");
            }
        }

        /// <summary>
        /// FrameCreator.AddNormal is not guarded here, so callers decide when to register this
        /// handler.
        /// </summary>
        public void AddReadRawInputToRestart()
        {
            FrameCreator.AddNormal(ReadRawInputToRestart);
        }

        /// <summary>
        /// Hides the status-bar sign as well, so the prompt does not stay on screen after the
        /// handler is removed.
        /// </summary>
        public void RemoveReadRawInputToRestart()
        {
            Instance.GetStatusBarConroller().HideIteractionSign();
            FrameCreator.RemoveNormal(ReadRawInputToRestart);
        }

        public static TwitchPhraseController GetTwitchPhraseController()
        {
            return _instance.twitchPhraseController;
        }

        /// <summary>
        /// Accident kills give no coin. Otherwise a coin may appear 20 units above the NPC's clip
        /// and 5 units nearer on Z, in expanded Twitch mode only.
        /// </summary>
        public void NotifyKillNpc(NpcBase npcBase)
        {

            if (npcBase.StatusData.KilledWithAccident)
            {
                return;
            }

            // Random.Range with integers excludes 100, so values 0 to 60 continue: 61 of 100, or a
            // 61% chance.
            if (UnityEngine.Random.Range(0, 100) > 60)
            {
                return;
            }

            if (GameOptionsController.Instance.IsTwitchEnable() && GameOptionsController.Instance.IsTwitchExpandedMode() && LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TwitchIntegration))
            {
                Instance.twitchPointCoinController.AddPointCoin(npcBase.GetNpcCompsData().Clip.transform.position + new Vector3(0, 20, -5));
            }
        }

        /// <summary>
        /// Проверка готовности всех игроков для старта
        /// </summary>
        /// <returns></returns>
        static bool CheckAllPlayersAreConnected()
        {
            // Single && Local игроки уже готовы
            if ((Instance.GameType == GameTypeE.SinglePlayer) || (Instance.GameType == GameTypeE.LocalCoop))
                return true;

            // Multiplayer needs at least two players whose "ready" property is 1, and an "SlRd"
            // value of 1. SetMultiplayerPlayerReady writes both.
            int countReadyToStart = 2;
            int countConnectSlave = 0;
            
            // Если Multiplayer - проверяем состояния сервера и клиентов
            ExitGames.Client.Photon.Hashtable playerStatus = new ExitGames.Client.Photon.Hashtable();
            int countReady = 0;

            // Проверяем ready Master && Slave
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
            {
                // Reads each player's "ready" property; a missing or non-1 value does not count.
                object getReady = null;
                playerStatus = p.customProperties;
                if (playerStatus.ContainsKey("ready"))
                    playerStatus.TryGetValue("ready", out getReady);

                int curReady = 0;
                if (getReady != null)
                    curReady = int.Parse(getReady.ToString());
                if (curReady == 1)
                    countReady++;

                // Проверка полной загрузки у Slave
                getReady = null;
                if (playerStatus.ContainsKey("SlRd"))
                    playerStatus.TryGetValue("SlRd", out getReady);
                // Each player that carries "SlRd" overwrites the count, so the last one seen in
                // playerList decides. The master never sets it.
                if (getReady != null)
                    countConnectSlave = int.Parse(getReady.ToString());

            }

           

            Debug.Log("countready = " + countReady + " " + countReadyToStart + " slave" + countConnectSlave);
            // For example, a master and a client that are both ready give countReady 2, and the
            // client's "SlRd" of 1 makes this return true. A lone ready master stays false.
            if ((countReady >= countReadyToStart) && (countConnectSlave == 1))
                return true;
            else
                return false;
        }

        private void UpdatePauseForMultiplayer()
        {
        }

        /// <summary>
        /// Does nothing outside a connected room. Every player publishes ready = 1, and only
        /// non-master clients also publish "SlRd" = 1.
        /// </summary>
        static void SetMultiplayerPlayerReady()
        {

            if (PhotonNetwork.connectedAndReady && (PhotonNetwork.room != null))
            {
                ExitGames.Client.Photon.Hashtable playerStatus = new ExitGames.Client.Photon.Hashtable();
                playerStatus.Add("ready", 1);
                if (!PhotonNetwork.player.isMasterClient)               
                    playerStatus.Add("SlRd", 1);
                PhotonNetwork.player.SetCustomProperties(playerStatus);
            }

        }

        /// <summary>
        /// On the Photon master, starts the NPC behaviours once every player is ready.
        /// </summary>
        static void NormalUpdate()
        {
            // Non-master clients skip this check and start their NPCs from the task queued in
            // Init.
            if (PhotonNetwork.player.isMasterClient && CheckAllPlayersAreConnected())
            {
                // Unregisters itself before starting the NPCs, so their behaviours start only once
                // per Init.
                FrameCreator.RemoveNormal(NormalUpdate);
                NpcController.StartBehaviorAllNpc();
            }
        }
    }
}
