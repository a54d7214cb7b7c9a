// Stand-in for the viewers' point coins of expanded mode: it keeps where coins were dropped until the level ends.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
    public class TwitchPointCoinController
    {
        private readonly List<Vector3> _coins = new List<Vector3>();

        public void AddPointCoin(Vector3 position)
        {
            _coins.Add(position);
        }

        public void Destruct()
        {
            _coins.Clear();
        }
    }
}
