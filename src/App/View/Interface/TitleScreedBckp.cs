/*
 * Builds a horizontal main menu from the "gui" bundle's TitleScreen prefab. InitChilds finds the
 * children Button0 to Button6 under MainMenu/Buttons and measures their spacing. OnShow wraps the
 * first four in labeled gesture buttons and lays out the row, and OnHide destroys those four
 * wrappers. UpdateMenu steps each active button one spacing unit right of the previous one, then
 * shifts the container left by half the row width so the row is centered. The button list and
 * spacing are shared by these steps, so InitChilds must run before OnShow, and OnShow before
 * OnHide.
 */
using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.View.Screens;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;
using Assets.Scripts.View.RoomEditor;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Interface
{
	public class TitleScreedBckp : ScreenComponent
	{
		#region MENU	
		/// <summary>
		/// Step between neighbouring buttons in whole units, measured in InitChilds and used by
		/// UpdateMenu for both button and container positions.
		/// </summary>
		private int _menuButtonWidth;

		private GameObject _buttonsContainer;
		private GestureButton _menuButton0, _menuButton1, _menuButton2, _menuButton3;
		/// <summary>
		/// Number of Button children looked up and laid out; OnShow indexes buttons 0 to 3, so this
		/// must stay at least 4.
		/// </summary>
		private int _menuButtonsCount = 7;
		private List<GameObject> _menuButtons = new List<GameObject> ();
		#endregion
				
		public TitleScreedBckp() : base(string.Empty, 0)
		{
		}

		public override void PreInit()
		{
			Debug.Log("MainInterface::PreInit");
			SetBundlPrefab("gui", "TitleScreen");
		}

		protected override void InitChilds()
		{
			Debug.Log("MainInterface::InitChilds");
			
			GameObject main = GOManager.GetChildByName(_clip, "MainMenu");

			_menuButtons = new List<GameObject>();

			_buttonsContainer = GOManager.GetChildByName(main, "Buttons");
			for (int i = 0; i < _menuButtonsCount; i++)
			{
				_menuButtons.Add(GOManager.GetChildByName(_buttonsContainer, "Button" + i));
			}
			
			if (_menuButtons.Count > 1)
			{
				// The step is the x part of the distance from Button0 to Button1, rounded up; an x
				// distance of 119.2 gives 120.
				_menuButtonWidth = Mathf.CeilToInt (GOManager.Distance (_menuButtons [0], _menuButtons [1]).x);
			}

		}

		protected override void DestructChilds()
		{
			Debug.Log("MainInterface::DestructChilds");
			// Runs before the list is cleared and nulled, because UpdateMenu indexes into
			// _menuButtons and cannot run afterwards.
			UpdateMenu(true);
			_menuButtons.Clear();
			_menuButtons = null;
			_buttonsContainer = null;
		}
		
		public override void OnCompleteShow()
		{
			Debug.Log("MainInterface::OnCompleteShow");
			base.OnCompleteShow();
		}

		protected override void OnShow()
		{
			Debug.Log("MainInterface::OnShow");
            
			UpdateButtonsCount();
            // Each wrapper ties one prefab button to its click handler; every label is translated,
            // uppercased and given the same colour pair.
            _menuButton0 = new GestureButton(_menuButtons[0], OnClickContinue);
			_menuButton0.SetLabel(Lang.Transl("Continue").ToUpper());
			_menuButton0.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
							
            _menuButton1 = new GestureButton(_menuButtons[1], OnClickStart);
            _menuButton1.SetLabel(Lang.Transl("New game").ToUpper());
            _menuButton1.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);	
            
            _menuButton2 = new GestureButton(_menuButtons[2], OnClickOptions);
            _menuButton2.SetLabel(Lang.Transl("Options").ToUpper());
            _menuButton2.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);	
            
            _menuButton3 = new GestureButton(_menuButtons[3], OnClickQuit);
            _menuButton3.SetLabel(Lang.Transl("Quit").ToUpper());
            _menuButton3.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            
			UpdateMenu();
		}
		
		#region MENU
		private void UpdateMenu(bool showAll = false)
		{
			Debug.Log("MainInterface::UpdateMenu");
			
			// Every entry is set true, so every button is shown and each one advances the layout
			// position by one step.
			List<bool> menuEnable = new List<bool>();
						
			for (int i = 0; i < _menuButtonsCount; i++)
			{
				menuEnable.Add(true);
			}

			int pos = 0;
						
			for (int i = 0; i < _menuButtonsCount; i++)
			{
				GOManager.SetActive(_menuButtons[i], menuEnable[i]);
				GOManager.SetX(_menuButtons[i], pos * _menuButtonWidth);
				pos += menuEnable[i] ? 1 : 0;
			}

			// Centers the row: with seven active buttons and a step of 120, pos ends at 7 and the
			// container moves to -ceil(840 / 2) = -420.
			GOManager.SetX(_buttonsContainer, -Mathf.CeilToInt(((float)pos * _menuButtonWidth) / 2.0f));
		}

		private void UpdateButtonsCount()
		{
		}
				
		private void UpdateRightPanel()
		{
		}
		#endregion

		protected override void OnHide()
		{
			Debug.Log("MainInterface::OnHide");
			
		    // The wrappers exist only after OnShow, so OnHide needs a preceding OnShow; nulling
		    // them leaves the next OnShow to build fresh ones.
		    _menuButton0.Destruct();
		    _menuButton0 = null; 
		    _menuButton1.Destruct(); 
		    _menuButton1 = null; 
		    _menuButton2.Destruct(); 
		    _menuButton2 = null; 
		    _menuButton3.Destruct(); 
		    _menuButton3 = null; 
		    
		}		

		private void OnClickOptions()
		{
			Debug.Log("clic 3");
		}

		private void OnClickSettings()
		{
		}

		private void OnClickArmor()
		{
		}

		private void OnClickQuit()
		{
		}
		
		private void OnClickFriends()
		{
		}

		private void OnClickLetters(object obj = null)
		{
		}

		private void OnClickStart()
		{					
			// Hide comes from the base screen class; of the click handlers here, this is the only
			// one that does more than log.
			Hide();
		}

		private void OnClickNextMission()
		{
		}

		private void ClickBossInvite(object obj = null)
		{
		}

		private void OnClickContinue()
		{
			Debug.Log("clic 2");
		}

		private void ClickBossCombat()
		{
		}

		private void OnClickQuests()
		{
		}

		private void OnClickTable1()
		{
		}

		private void OnClickTable2()
		{
		}

		private void OnClickTable3()
		{
		}

		private void OnClickTable4()
		{
		}

		private void LaunchDynamicEmmiter()
		{
		}
	}
}
