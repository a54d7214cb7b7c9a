/*
 * Builds the title screen from the "screen" bundle's TitleScreen prefab and switches between its
 * menus. InitChilds finds the background, content and version children. It initializes the main
 * menu, each sub-menu and popup, the info signs and the music player, wires the store button and
 * fills the version label from a Resources text asset. The Show and Hide methods swap which menu
 * is visible and hand menu input to it through MenuInputManager.SetMenuContext; each Hide method
 * gives input back to titleScreenMenu. Options and achievements share one backdrop, optionBg,
 * whose label is rewritten whenever either of them opens.
 */
using System;
using App.Core.ButtonsManager;
using App.View;
using App.View.Screens;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.SmartFox;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;
using Assets.Scripts.PathfindingAndGraphs;
using Assets.Scripts.View.Interface;
using Assets.Scripts.View.Menu;
using Assets.Scripts.View.Windows;
using DarkTonic.MasterAudio;
using Holoville.HOTween;
using HutongGames.PlayMaker.Actions;
using InControl;
using UnityEngine;

namespace App.View.Interface
{
    public class TitleScreen : ScreenComponent
    {
        private static string versionTextFileNameAndPath = "version.txt";

        #region VARS
        /// <summary>
        /// Shared backdrop for the options and achievements views; its Label and LabelShadow
        /// children carry the title of whichever view is open.
        /// </summary>
        private GameObject optionBg;
        public GameObject contentContainer;
        /// <summary>
        /// The menu and popup objects are created with the screen and initialized in InitChilds.
        /// </summary>
        public MenuContext titleScreenMenu = new TitleScreenMenu();
        public MenuContext optionsMenu = new OptionsMenu();
        public MenuContext videoAudioOptionsMenu = new VideoAndAudioMenu();
        public MenuContext gameControlsOptions = new GameControlsOptions();
        public MenuContext controlsMenu = new ControlsMenu();
        public MenuContext creditsMenu = new CreditsMenu();
        public AchievementsMenu achievementsMenu = new AchievementsMenu();
        public MenuContext cutsceneMenu = new CutscenesMenu();
        public LanguagesMenu languagesMenu = new LanguagesMenu();
        public RewriteSaveGamePopUp rewriteSaveGamePopUp = new RewriteSaveGamePopUp();
        public TitleScreenQuitPopUp quitPopUp = new TitleScreenQuitPopUp();
        public TwitchConfigPopUp twitchConfigPopup = new TwitchConfigPopUp();
        public ChangeLanguagePopUp changeLanguagePopUp = new ChangeLanguagePopUp();
        public MenuContext continueMenu = new ContinueMenu();
        public MenuContext multiplayerMenu = new MultiplayerMenu();
        private InfoSignsController infoSignController;
        public TitleScreenPlayer titleScreenPlayer;
        public TKText version;
        private GameObject buttonSteamPH2;
        #endregion

        public TitleScreen() : base(string.Empty, 200)
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "TitleScreen");
        }

        protected override void InitChilds()
        {
            optionBg = GOManager.GetChildByName(_clip, "BgContainer");

            contentContainer = GOManager.GetChildByName(_clip, "Content");
            version = new TKText(GOManager.GetChildByName(_clip, "Version"), false);


            titleScreenMenu.Init(100);
            infoSignController = new InfoSignsController(true, true, false);
            infoSignController.Init(80);
            infoSignController.SetParent(_clip);

            // The input manager is initialized before the remaining menus, and before
            // OnCompleteShow first sets a menu context.
            MenuInputManager.Instance.Init();

            continueMenu.Init(80);
            multiplayerMenu.Init(80);
            optionsMenu.Init(90);
            videoAudioOptionsMenu.Init(80);
            gameControlsOptions.Init(80);
            languagesMenu.Init(80);
            controlsMenu.Init(80);
            creditsMenu.Init(80);
            achievementsMenu.Init(80);
            cutsceneMenu.Init(80);
            rewriteSaveGamePopUp.Init(0);
            quitPopUp.Init(0);
            twitchConfigPopup.Init(0);
            changeLanguagePopUp.Init(0);

            // The music player is a component on the PlayerContainer child; its Init uses the
            // player's public button fields, so the prefab must have them assigned.
            titleScreenPlayer = GOManager.GetChildByName(_clip, "PlayerContainer").GetComponent<TitleScreenPlayer>();
            titleScreenPlayer.Init();

            InitSteamPage();

            // The label text comes from ReadTextFile and is written once, during InitChilds.
            string versionText = ReadTextFile(versionTextFileNameAndPath);
            version.SetText(versionText);
        }

        private void InitSteamPage()
        {
            buttonSteamPH2 = GOManager.GetChildByName(_clip, "SteamPage");

            GestureButton Steampage = new GestureButton(buttonSteamPH2, OnClickSteamPage);
            // The label is translated and uppercased like the other menu buttons; UpdateLanguage
            // rewrites it after a language change.
            Steampage.SetLabel(Lang.Transl("Steam").ToUpper());
            Steampage.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
        }

        private void OnClickSteamPage()
        {
            string SteampageURLText = string.Empty;

            // When the IsGOG option is set, the link opens through Application.OpenURL; otherwise
            // the store page opens inside the Steam overlay through Steamworks.
            if (GameOptionsController.Instance.IsGOG)
            {
                SteampageURLText = "http://www.game-site.example/";
                Application.OpenURL(SteampageURLText);
            }
            else
            {
                SteampageURLText = "https://store.steampowered.com/app/572430/Party_Hard_2/";
                Steamworks.SteamFriends.ActivateGameOverlayToWebPage(SteampageURLText);
            }
        }

        /// <summary>
        /// true hides the store button and false shows it; OnShow always passes false.
        /// </summary>
        public void HidePartyHard2(bool state)
        {
            buttonSteamPH2.SetActive(!state);
        }

        protected override void DestructChilds()
        {
        }

        public override void OnCompleteShow()
        {
            base.OnCompleteShow();
            // Input is handed to the main menu only after the base class has finished showing the
            // screen.
            MenuInputManager.Instance.SetMenuContext(titleScreenMenu);
        }

        protected override void OnShow()
        {
            titleScreenMenu.Show();
            titleScreenMenu.SelectFirstActive();
            infoSignController.Show();
            // The store button is made visible again on every show, through the static
            // Gui.TitleScrn reference.
            Gui.TitleScrn.HidePartyHard2(false);
        }

        protected override void OnHide()
        {
            titleScreenMenu.Hide();
        }

        public void ShowOptions()
        {
            // The backdrop comes up first. The menu is then shown, its first active entry selected
            // and input handed over. The title goes to both the label and shadow meshes, each
            // followed by Commit so the mesh takes the new text.
            optionBg.SetActive(true);
            optionsMenu.Show();
            optionsMenu.SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(optionsMenu);

            string txt = Lang.Transl("options").ToUpper();
            tk2dTextMesh label = GOManager.GetChildByName(optionBg, "Label").GetComponent<tk2dTextMesh>();
            label.text = txt;
            label.Commit();
            tk2dTextMesh labelShadow = GOManager.GetChildByName(optionBg, "LabelShadow").GetComponent<tk2dTextMesh>();
            labelShadow.text = txt;
            labelShadow.Commit();
        }

        public void ShowAchievements()
        {
            // Same sequence as ShowOptions, with the achievements menu and its own title.
            optionBg.SetActive(true);
            achievementsMenu.Show();
            achievementsMenu.SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(achievementsMenu);

            string txt = Lang.Transl("achievements").ToUpper();
            tk2dTextMesh label = GOManager.GetChildByName(optionBg, "Label").GetComponent<tk2dTextMesh>();
            label.text = txt;
            label.Commit();
            tk2dTextMesh labelShadow = GOManager.GetChildByName(optionBg, "LabelShadow").GetComponent<tk2dTextMesh>();
            labelShadow.text = txt;
            labelShadow.Commit();
        }

        public void HideOptions()
        {
            // Reverses ShowOptions: backdrop and menu hidden, selection cleared and input returned
            // to the main menu.
            optionBg.SetActive(false);
            optionsMenu.Hide();
            optionsMenu.DeselectButtons();
            MenuInputManager.Instance.SetMenuContext(titleScreenMenu);
        }

        public void HideAchievements()
        {
            optionBg.SetActive(false);
            achievementsMenu.Hide();
            achievementsMenu.DeselectButtons();
            MenuInputManager.Instance.SetMenuContext(titleScreenMenu);
        }

        /// <summary>
        /// Writes the title screen's entries, hint signs and store label again in the language
        /// now in use.
        /// </summary>
        public void UpdateLanguage()
        {
            titleScreenMenu.Show();
            infoSignController.UpdatePlayAnimation();
            // A new TKText wraps the store button each time, because InitSteamPage keeps no
            // reference to its label.
            new TKText(buttonSteamPH2, false).SetText(Lang.Transl("Steam").ToUpper());
        }

        public void PlayCurrentInputSignAnimation()
        {
            infoSignController.UpdatePlayAnimation();
        }

        internal void PlatformCorection()
        {
            GameObject playerConsole = GOManager.GetChildByName(_clip, "MenuRoom");
            // A missing MenuRoom child is skipped; otherwise it is switched on.
            if (playerConsole != null)
            {
                playerConsole.SetActive(true);
            }
        }

        public void ShowContinueMenu()                 
        {
            // Input moves to the sub-menu before the main menu is hidden and the sub-menu shown;
            // HideContinueMenu does the mirror steps.
            MenuInputManager.Instance.SetMenuContext(continueMenu);

            titleScreenMenu.Hide();
            continueMenu.Show();
        }

        public void HideContinueMenu()
        {
            MenuInputManager.Instance.SetMenuContext(titleScreenMenu);

            titleScreenMenu.Show();
            continueMenu.Hide();
        }

        public void ShowMultiplayerMenu()
        {
            // Same order as ShowContinueMenu, for the multiplayer menu.
            MenuInputManager.Instance.SetMenuContext(multiplayerMenu);

            titleScreenMenu.Hide();
            multiplayerMenu.Show();
        }

        public void HideMultiplayerMenu()
        {
            MenuInputManager.Instance.SetMenuContext(titleScreenMenu);

            titleScreenMenu.Show();
            multiplayerMenu.Hide();
        }
        public static string ReadTextFile(string sFileName)
        {
            // Loads the Resources asset named version, and TextAsset.ToString returns its text. If
            // no such asset exists, the cast yields null and the ToString call throws.
            var txtAsset = Resources.Load("version") as TextAsset;
            return txtAsset.ToString();
        }
    }
}
