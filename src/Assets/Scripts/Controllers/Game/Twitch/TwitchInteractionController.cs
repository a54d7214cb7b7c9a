/*
 * Runs Twitch voting rounds for a level while the options allow it and the chat link is connected.
 * Init loads the panel and subscribes OnChatMessage to the link. OnFrame, called each frame
 * through FrameCreator, counts _framesLeft down and at zero switches between StartRound and
 * FinishRound. StartRound draws three distinct events and opens voting, OnChatMessage counts one
 * vote per viewer, and FinishRound picks the winner, fires its event through TriggerController and
 * starts the pause. Disable and Destruct both stop the frame callback and the chat subscription;
 * Destruct also destroys the panel.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Interface;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
    /// <summary>
    /// Runs the audience votes of a level: three events a round, voted in chat with "!1" to "!3",
    /// the winner handed to the game as an event, then a pause before the next round.
    /// </summary>
    public class TwitchInteractionController
    {
        private const string PANEL_VIEW = "twitch/TwitchInteractionPanel";
        /// <summary>
        /// Durations are counted in OnFrame calls, not time: a 20-second vote becomes 20 × 60 =
        /// 1200 calls.
        /// </summary>
        private const int FRAMES_PER_SECOND = 60;

        // Title shown on the panel, event handed to the triggers.
        private static readonly string[,] Events =
        {
            { "Police patrol", "TwitchPolicePatrol" },
            { "Blackout", "TwitchBlackout" },
            { "Loud music", "TwitchLoudMusic" },
            { "Drunk guests", "TwitchDrunkGuests" },
            { "Panic", "TwitchPanic" },
            { "Slow player", "TwitchSlowPlayer" }
        };

        private static TwitchInteractionController instance = new TwitchInteractionController();

        private TwitchInteractionPanel _panel;
        private TwitchIRC _link;
        /// <summary>
        /// Row indices into Events for the three slots of the round; slot i is voted with "!" + (i
        /// + 1).
        /// </summary>
        private readonly int[] _roundEvents = new int[3];
        private readonly int[] _votes = new int[3];
        /// <summary>
        /// Each viewer's chosen slot this round; its Count is the round's total number of votes.
        /// </summary>
        private readonly Dictionary<string, int> _voters = new Dictionary<string, int>();
        private bool _voting;
        /// <summary>
        /// Counts OnFrame calls down; at zero a vote ends if one is running, otherwise a new one
        /// starts.
        /// </summary>
        private int _framesLeft;

        public static TwitchInteractionController Instance
        {
            get { return instance; }
        }

        public void Init()
        {
            // Clearing first lets Init run for each level without leaving an old panel or a second
            // chat handler behind.
            Destruct();

            if (!GameOptionsController.Instance.IsTwitchEnable())
            {
                return;
            }

            GameObject panelGO = GOManager.LoadFromResources(PANEL_VIEW);
            GameController.Instance.GuiContainer.SetParent(panelGO);
            _panel = panelGO.GetComponent<TwitchInteractionPanel>();
            _panel.Init();

            _link = GameController.Instance.twitchIRC;
            if (!_link.IsConnected())
            {
                _panel.SetDisconectedState();
                return;
            }

            // The first round starts on the next frame, unless the level disables the panel first.
            _link.MessageReceived += OnChatMessage;
            _voting = false;
            _framesLeft = 1;
            FrameCreator.AddNormal(OnFrame);
        }

        public void Disable()
        {
            StopRounds();

            if (_panel != null)
            {
                _panel.SetDisabledState();
            }
        }

        public void Destruct()
        {
            StopRounds();

            if (_panel != null)
            {
                _panel.Destroy();
            }

            _panel = null;
        }

        private void StopRounds()
        {
            FrameCreator.RemoveNormal(OnFrame);

            if (_link != null)
            {
                _link.MessageReceived -= OnChatMessage;
            }

            // With the link cleared, a later StopRounds does not unsubscribe again, and Init must
            // set it before the next subscription.
            _link = null;
            _voting = false;
        }

        private void StartRound()
        {
            // Three different events from the table.
            List<int> free = new List<int>();
            // All six rows start free; each pick below removes its row, so the three slots never
            // repeat an event.
            for (int i = 0; i < Events.GetLength(0); i++)
            {
                free.Add(i);
            }

            _voters.Clear();
            _panel.RestoreProgressBar();
            _panel.DisableActiveBg();
            _panel.ShowVoteActionLogo();
            _panel.UpdateTwitchInfo(TwitchInteractionPanel.TWITCH_INFO_VOTE);

            for (int i = 0; i < 3; i++)
            {
                // Random.Range with ints excludes the upper bound: with six rows free, pick is 0
                // to 5, then 0 to 4 for the next slot.
                int pick = Random.Range(0, free.Count);
                _roundEvents[i] = free[pick];
                free.RemoveAt(pick);
                _votes[i] = 0;

                _panel.SetActionTitle(i, Events[_roundEvents[i], 0], "!" + (i + 1));
                _panel.UpdateProgress(i, 0, 0);
            }

            int seconds = GameOptionsController.Instance.GetTwitchVoteDurationInt();
            _panel.AnimateProgressBar(seconds * FRAMES_PER_SECOND);
            _framesLeft = seconds * FRAMES_PER_SECOND;
            _voting = true;
        }

        private void OnChatMessage(string user, string text)
        {
            if (!_voting || _voters.ContainsKey(user))
            {
                return;
            }

            // Matching is exact after trimming, so "!2" chooses slot 1 while "!4" or "!2 go" is
            // ignored.
            string command = text.Trim();
            int choice = -1;
            for (int i = 0; i < 3; i++)
            {
                if (command == "!" + (i + 1))
                {
                    choice = i;
                }
            }

            if (choice < 0)
            {
                return;
            }

            // Only a viewer's first vote of the round counts.
            _voters.Add(user, choice);
            _votes[choice]++;

            for (int i = 0; i < 3; i++)
            {
                // Every slot is redrawn because each vote changes the total that the shares are
                // measured against.
                _panel.UpdateProgress(i, _votes[i], _voters.Count);
            }
        }

        private void OnFrame()
        {
            _framesLeft--;
            if (_framesLeft > 0)
            {
                return;
            }

            if (_voting)
            {
                FinishRound();
            }
            else
            {
                StartRound();
            }
        }

        private void FinishRound()
        {
            // The most voted event wins; a tie, or a round without votes, is drawn among the leaders.
            List<int> leaders = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                if (leaders.Count > 0 && _votes[i] > _votes[leaders[0]])
                {
                    leaders.Clear();
                }

                // Traced for votes {2, 5, 5}: slot 0 starts the list, slot 1 beats it and replaces
                // it, slot 2 ties and joins, giving [1, 2]; with no votes all three slots lead.
                if (leaders.Count == 0 || _votes[i] == _votes[leaders[0]])
                {
                    leaders.Add(i);
                }
            }

            int winner = leaders[Random.Range(0, leaders.Count)];

            _voting = false;
            _panel.DisableActiveBg();
            _panel.ChangeTwitchActionTo(winner);
            _panel.ShowPlayActionLogo();
            _panel.UpdateTwitchInfo(TwitchInteractionPanel.TWITCH_INFO_ACTIVATED);

            // Column 1 of the winning row is the event name that the triggers listen for.
            TriggerController.Instance.FireEvent(Events[_roundEvents[winner], 1]);

            // With _voting now false, OnFrame starts the next round when this pause runs out.
            _framesLeft = GameOptionsController.Instance.GetTwitchPauseDurationInt() * FRAMES_PER_SECOND;
        }
    }
}
