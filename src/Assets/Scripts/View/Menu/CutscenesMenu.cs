/*
 * Lists the story cutscenes as menu entries built in code, one row per entry of Reached, and hides
 * the rows the save has not reached each time the menu is shown. _entries keeps those rows in
 * Reached order, so OnShow can pair each row with its level by index. Choosing a row records the
 * cutscene in EnterPointCutscene.Cutscene and hands control to GameController.CutsceneFromMenu.
 */
using System.Collections.Generic;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The story cutscenes the save has reached, each to watch again; Back returns to the title
    /// menu. The intro is reached by any save, and the cutscene after a level once the level
    /// after it is open.
    /// </summary>
    public class CutscenesMenu : TitleSubMenu
    {
        /// <summary>
        /// The gap between rows in the list's local units. Row i sits at y = -i * 12, so
        /// FirstMurder at index 1 is at -12 and Underground at index 13 is at -156.
        /// </summary>
        private const float RowHeight = 12f;

        // The cutscene, and the level whose opening reaches it.
        private static readonly KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>[] Reached =
        {
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.Intro, LevelManager.Levels.Lvl00),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.FirstMurder, LevelManager.Levels.Lvl01),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.BikersRide, LevelManager.Levels.Lvl02),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.BusToVegas, LevelManager.Levels.Lvl03),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.PavementWalk, LevelManager.Levels.Lvl04),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.RoadAccident, LevelManager.Levels.Lvl05),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.SinkingYacht, LevelManager.Levels.Lvl06),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.PartyBus, LevelManager.Levels.Lvl07),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.ForestCrash, LevelManager.Levels.Lvl08),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.AmbulanceTrip, LevelManager.Levels.Lvl09),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.Halloween, LevelManager.Levels.Lvl10),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.Drugged, LevelManager.Levels.Lvl11),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.Campus, LevelManager.Levels.Lvl12),
            new KeyValuePair<CutsceneController.CutscenesEn, LevelManager.Levels>(CutsceneController.CutscenesEn.Underground, LevelManager.Levels.Lvl13)
        };

        private GameObject _list;
        /// <summary>
        /// Holds the cutscene buttons only, in Reached order, so _entries[i] belongs to Reached[i].
        /// Back goes into Buttons but not here.
        /// </summary>
        private List<GestureButton> _entries = new List<GestureButton>();

        protected override string ViewPath()
        {
            return "menu/CutscenesMenu";
        }

        /// <summary>
        /// One entry per cutscene, each on a row of its own under List, then Back. Which
        /// entries show is settled on each show.
        /// </summary>
        protected override void InitButtons()
        {
            _list = GOManager.GetChildByName(Clip, "List");
            // Init can run again on a fresh view. DestructButtons clears Buttons but not this
            // list, so without this call OnShow would index the old buttons.
            _entries.Clear();
            for (int i = 0; i < Reached.Length; i++)
            {
                CutsceneController.CutscenesEn cutscene = Reached[i].Key;
                // The row is named after the cutscene and placed under List before AddButton looks
                // it up by that name.
                GameObject row = new GameObject(cutscene.ToString());
                GOManager.SetParent(_list, row);
                // Rows stack downward in Reached order.
                row.transform.localPosition = new Vector3(0, -i * RowHeight, 0);
                // The row starts with no components, so its text mesh is added before AddButton
                // wraps it.
                row.AddComponent<tk2dTextMesh>();
                // The lambda captures the loop-local cutscene, so each entry gets its own value.
                // Capturing i would give every entry the value i has after the loop ends, which is
                // Reached.Length.
                _entries.Add(AddButton(row.name, Lang.Transl(cutscene.ToString()), () => OnCutscene(cutscene)));
            }

            // Back is added last, so MoveSelection wraps from Back to the first visible cutscene.
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }

        protected override void OnShow()
        {
            // With no save data every cutscene row is hidden, and only Back stays visible.
            SaveGameData saveGameData = SaveGameController.Instance.GetSaveGameData();
            for (int i = 0; i < Reached.Length; i++)
            {
                // For example, Intro is paired with Lvl00 and shows whenever that level is open,
                // while BikersRide needs Lvl02 to be open.
                _entries[i].SetVisible(saveGameData != null && saveGameData.IsLevelOpen(Reached[i].Value));
            }
        }

        private void OnCutscene(CutsceneController.CutscenesEn cutscene)
        {
            // The choice is stored in a static field before GameController takes over.
            EnterPointCutscene.Cutscene = cutscene;
            GameController.Instance.CutsceneFromMenu();
        }
    }
}
