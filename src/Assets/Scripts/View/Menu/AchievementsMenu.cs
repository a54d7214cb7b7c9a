using System.Collections.Generic;
using App.View;
using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// Every achievement as the stats hold it: name, description, progress of maxCount and
    /// whether it is done. Back returns to the title menu.
    /// </summary>
    public class AchievementsMenu : MenuContext
    {
        private const float RowHeight = 12f;

        private GameObject _list;
        private List<tk2dTextMesh> _rows = new List<tk2dTextMesh>();

        protected override string ViewPath()
        {
            return "menu/AchievementsMenu";
        }

        protected override void InitButtons()
        {
            _list = GOManager.GetChildByName(Clip, "List");
            _rows.Clear();
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }

        /// <summary>
        /// Writes one row per achievement, so progress made since the last show is seen.
        /// </summary>
        protected override void OnShow()
        {
            int i = 0;
            foreach (GOGAchievement_Save achievement in GOGUserStats.ach_file.g_achievements.Values)
            {
                if (i == _rows.Count)
                {
                    GameObject row = new GameObject("Row" + i);
                    GOManager.SetParent(_list, row);
                    row.transform.localPosition = new Vector3(0, -i * RowHeight, 0);
                    _rows.Add(row.AddComponent<tk2dTextMesh>());
                }

                _rows[i].text = Lang.Transl(achievement.name) + " - " + Lang.Transl(achievement.description) + "  "
                    + achievement.progress + "/" + achievement.maxCount
                    + (achievement.completed ? "  " + Lang.Transl("done").ToUpper() : string.Empty);
                _rows[i].Commit();
                i++;
            }
        }

        public override void Back()
        {
            Gui.TitleScrn.HideAchievements();
        }
    }
}
