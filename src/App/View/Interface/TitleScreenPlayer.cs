/*
 * Drives the small music player on the title screen. A next button steps through the track list
 * from AudioController and wraps to the start. Two mode buttons switch and save the
 * streaming-sound option, reload the list and restart from its first track; only the button for
 * the other mode is visible. Each press moves the pressed buttons by (1, -1, 0), and Update puts
 * them back after a few frames. Init must run before any button is used, since it builds the
 * wrappers, records the rest positions and loads the list.
 */
using System;
using System.Collections.Generic;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using DarkTonic.MasterAudio;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Object = UnityEngine.Object;

namespace App.View.Interface
{
	public class TitleScreenPlayer : MonoBehaviour
	{
		public GameObject nextButton;
		public GameObject originalOSTButton;
		public GameObject remasteredOSTButton;
		public GameObject title;

		private GestureButton nextButtonBtn;
		private GestureButton originalButtonBtn;
		private GestureButton remasteredButtonBtn;
		private TKText titletext;

		
		/// <summary>
		/// Each entry is one track; its first string is a path whose third '/'-separated segment
		/// becomes the shown title.
		/// </summary>
		List<string[]> currentplayerList;
		int currentIndex;
		string[] currentSong;
		/// <summary>
		/// Counts Update calls since the last press; isDirty marks buttons still drawn in the
		/// pressed position.
		/// </summary>
		private int counter;
		private Vector3 nextButtonPressPosition;
		private Vector3 nextButtonPosition;

		private Vector3 modeButtonPressPosition;
		private Vector3 modeButtonPosition;

		private bool isDirty;
		
		public void Init()
		{
			nextButtonBtn = new GestureButton(nextButton, PlayNext);
			nextButtonPosition = nextButton.transform.position;
			nextButtonPressPosition = nextButtonPosition + new Vector3(1, -1, 0);
			
			originalButtonBtn = new GestureButton(originalOSTButton, SwitchToOriginalOst);
			remasteredButtonBtn = new GestureButton(remasteredOSTButton, SwitchToRemasteredOst);
	        
			titletext = new TKText(title, false);

			// Both mode buttons use the original button's rest and pressed positions.
			modeButtonPosition = originalOSTButton.transform.position;
			modeButtonPressPosition = modeButtonPosition + new Vector3(1, -1, 0);
			
			// Shows the button for the mode not in use: with streaming sounds on, only the
			// original button is visible.
			if (GameOptionsController.Instance.StreamSoundModeEnable())
			{
				originalButtonBtn.SetVisible(true);
				remasteredButtonBtn.SetVisible(false);
			}
			else
			{
				originalButtonBtn.SetVisible(false);
				remasteredButtonBtn.SetVisible(true);
			}

			// An empty object is parented under the loader's entry point; no reference to it is
			// kept here.
			GameObject blockaudioPlayer = new GameObject();
			GOManager.SetParent(AppLoaderMainMenu.enterPointGO, blockaudioPlayer);
			currentplayerList = AudioController.GetCurrentPlayerList();
		}

		public void PlayDefault()
		{
			currentIndex = 0;
			Play();
		}
		
		private void PlayNext()
		{
			// Wraps around: with three tracks, index 2 goes back to 0.
			if (currentIndex + 1 < currentplayerList.Count)
			{
				currentIndex++;
			}
			else
			{
				currentIndex = 0;
			}

			Play();

			counter = 0;
			nextButton.transform.position = nextButtonPressPosition;
			isDirty = true;

		}

		private void SwitchToOriginalOst()
		{
			currentIndex = 0;
			counter = 0;
			
			originalButtonBtn.SetVisible(false);
			remasteredButtonBtn.SetVisible(true);
			// The option is changed and saved before GetCurrentPlayerList is called again, and
			// playback restarts at index 0 of the list it returns.
			GameOptionsController.Instance.SetStreamingSoundsMode(false);
			GameOptionsController.Instance.SaveGameOptions();

			currentplayerList = AudioController.GetCurrentPlayerList();

			Play();
			originalOSTButton.transform.position = modeButtonPressPosition;
			remasteredOSTButton.transform.position = modeButtonPressPosition;
			isDirty = true;
		}

		private void SwitchToRemasteredOst()
		{
			currentIndex = 0;
			counter = 0;

			originalButtonBtn.SetVisible(true);
			remasteredButtonBtn.SetVisible(false);
			GameOptionsController.Instance.SetStreamingSoundsMode(true);
			GameOptionsController.Instance.SaveGameOptions();

			currentplayerList = AudioController.GetCurrentPlayerList();

			Play();
			originalOSTButton.transform.position = modeButtonPressPosition;
			remasteredOSTButton.transform.position = modeButtonPressPosition;
			isDirty = true;
		}
		
		private void Play()
		{
			// Stops all audio first, then plays only the new track; a path "a/b/Track/c" shows
			// "TRACK", so each path needs at least three segments.
			AudioController.Instance.StopAllAudio();
			
			currentSong = currentplayerList[currentIndex];
			string path = currentSong[0];
			string[] split = path.Split('/');
			titletext.SetText(split[2].ToUpper());
			AudioController.Instance.PlayAudio(currentSong, AudioController.ChannelTypeE.Menu, true);
		}
		
		void Update()
		{
			counter++;
			// A press sets counter to 0, so the buttons return on the 11th Update, when counter
			// reaches 11.
			if (counter > 10 && isDirty)
			{
				isDirty = false;
				nextButton.transform.position = nextButtonPosition;
				originalOSTButton.transform.position = modeButtonPosition;
				remasteredOSTButton.transform.position = modeButtonPosition;
			}
		}
	}
}
