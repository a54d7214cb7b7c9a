using System.Linq;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The level's score counter (the "GuiScore" object). The count of the level's killable NPCs
    /// is taken once and kept until ResetCounter. GameController.Init shows the score once it has
    /// reset it.
    /// </summary>
    public class ScoreGui : MonoBehaviour
    {
        private static int _totalNpcCount = -1;

        private TKText _scoreText;

        public void Init()
        {
            _scoreText = new TKText(gameObject.GetChildByName("Score"), false);
        }

        public void UpdateScore()
        {
            _scoreText.SetText(GameController.Instance.GetScore().ToString());
        }

        /// <summary>
        /// The NPCs of the level that are not players and can be killed.
        /// </summary>
        public static int GetTotalNpcCount()
        {
            if (_totalNpcCount < 0)
            {
                _totalNpcCount = NpcController.GetNpcList()
                    .Count(e => e != null && !e.StatusData.IsPlayer && e.StatusData.IsKillable);
            }

            return _totalNpcCount;
        }

        public static void ResetCounter()
        {
            _totalNpcCount = -1;
        }
    }
}
