using System.Collections.Generic;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Controllers.Game.SaveGame
{
    /// <summary>
    /// The record of one level in the save: the characters that completed it, and the time and
    /// score of the last win.
    /// </summary>
    public class SaveLevelData
    {
        public int Time;
        public int Score;
        public List<NpcStatusData.PlayerTypeE> CompletedCharacters = new List<NpcStatusData.PlayerTypeE>();

        public void AddCompletedCharacter(NpcStatusData.PlayerTypeE character)
        {
            if (!CompletedCharacters.Contains(character))
            {
                CompletedCharacters.Add(character);
            }
        }
    }
}
