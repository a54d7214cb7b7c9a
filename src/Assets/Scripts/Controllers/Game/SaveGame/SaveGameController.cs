using System.IO;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.SaveGame
{
    /// <summary>
    /// Keeps the one save file, "savegame.txt" under the persistent data folder. The file is read
    /// on first use, when it exists, and written by Save.
    /// </summary>
    public class SaveGameController
    {
        private const string SaveFileName = "savegame.txt";
        private const string CopyFileName = "savegame_old.txt";

        private static SaveGameController instance = new SaveGameController();

        private SaveGameData saveGameData;
        private bool loaded;

        public static SaveGameController Instance
        {
            get { return instance; }
        }

        public bool SaveGameDataExists()
        {
            return GetSaveGameData() != null;
        }

        /// <summary>
        /// The save in use, or null while there is none.
        /// </summary>
        public SaveGameData GetSaveGameData()
        {
            if (!loaded)
            {
                loaded = true;
                if (File.Exists(SavePath(SaveFileName)))
                {
                    saveGameData = SaveGameData.FromLines(File.ReadAllLines(SavePath(SaveFileName)));
                }
            }

            return saveGameData;
        }

        public void CreateNewSaveGameData()
        {
            loaded = true;
            saveGameData = new SaveGameData();
        }

        /// <summary>
        /// Keeps the save file as it is now beside it, under another name.
        /// </summary>
        public void CreateCopy()
        {
            if (File.Exists(SavePath(SaveFileName)))
            {
                File.Copy(SavePath(SaveFileName), SavePath(CopyFileName), true);
            }
        }

        public void Save()
        {
            if (GetSaveGameData() == null)
            {
                return;
            }

            File.WriteAllLines(SavePath(SaveFileName), saveGameData.ToLines().ToArray());
        }

        private static string SavePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
