/*
 * Serializable records for locally kept achievement data: each save entry holds texts, progress,
 * cap and a completed flag. The wrapper keys these entries by achievement id, so the whole set is
 * stored as one object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController.GOG {
	[System.Serializable]
	public class GOGAchievement_File {
		public Dictionary<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> g_achievements;

		public GOGAchievement_File(Dictionary<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> dict) {
			this.g_achievements = dict;
		}
	}

	[System.Serializable]
	public class GOGAchievement_Save {

		public GOGStatsAndAchievements.AchievementGOG id;
		public string name;
		public string description;

		public int progress;
		public int maxCount;

		public bool completed;

		public GOGAchievement_Save(GOGStatsAndAchievements.AchievementGOG id, string name, string desc, int count, int maxcount) {
			this.id = id;
			this.name = name;
			this.progress = count;
			this.description = desc;
			this.maxCount = maxcount;

			// Starts uncompleted even when count already equals maxcount, and progress is not
			// clamped here.
			this.completed = false;
		}
	}
}
