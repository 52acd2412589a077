using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;
using Paris.Engine.Stages;

namespace Paris.Game.Menu
{
    /// <summary>
    /// The arcade vote screen, after a won arcade stage that two stages follow: one panel per stage
    /// (Panel0 and Panel1 of the layout). Each player moves its choice left or right and accepts it;
    /// once every player has voted, the stage with the more votes wins (a tie is drawn at random): its
    /// panel Won, the other Lost, and once both panels are Ready the stage won is played.
    /// </summary>
    public class ArcadeVote : MenuContext
    {
        /// <summary>A player's vote, as ArcadeVotePanel.SetState shows it: 0/1 choosing panel 0/1, 2/3 picked it, none for no player.</summary>
        private const byte PICKED = 2;
        private const byte NO_VOTE = byte.MaxValue;

        private ArcadeVotePanel[] _panels = new ArcadeVotePanel[2];
        private byte[] _votes;
        private ArcadeVotePanel _winner;
        private bool _stageStarted;

        public ArcadeVote() : base(MenuButtons.A, "Menu\\Project\\ArcadeVote")
        {
        }

        public override void Init()
        {
            base.Init();

            for (int i = 0; i < _panels.Length; i++)
            {
                _panels[i] = new ArcadeVotePanel(i, (AnimatedObjectControl)_menu.GetMenuObjectByName("Panel" + i));
            }
            _votes = new byte[EngineSettings.Singleton.MaxPlayers];
        }

        public override void Reset()
        {
            base.Reset();

            // The stages to vote for are the two that follow the stage just won.
            string[] nextStages = GameInfo.Singleton.CurrentStageData.GetNextStageNames();
            for (int i = 0; i < _panels.Length; i++)
            {
                _panels[i].Reset();
                _panels[i].SetStage(StageList.Singleton.GetStageDataByName(nextStages[i]));
            }

            for (int playerId = 0; playerId < _votes.Length; playerId++)
            {
                _votes[playerId] = PlayerManager.Singleton.GetPlayerByID(playerId) != null ? (byte)0 : NO_VOTE;
                ShowVote(playerId);
            }
            _winner = null;
            _stageStarted = false;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            if (_winner == null)
            {
                foreach (PlayerInfo player in PlayerManager.Singleton.Players)
                {
                    Vote(player);
                }
                CountVotes();
            }

            foreach (ArcadeVotePanel panel in _panels)
            {
                panel.Tick(deltaTime);
            }

            if (_winner != null && !_stageStarted && _panels[0].Ready && _panels[1].Ready)
            {
                _stageStarted = true;
                GameInfo.Singleton.CurrentStageData = _winner.Stage;
                StageList.Singleton.SwitchToStage(_winner.Stage, true, true);
            }
        }

        /// <summary>The player's pad moves its choice until it accepts one.</summary>
        private void Vote(PlayerInfo player)
        {
            BaseController controller = player.Controller;
            byte vote = _votes[player.PlayerID];
            if (controller == null || vote >= PICKED)
            {
                return;
            }

            if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Left)))
            {
                vote = 0;
            }
            if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Right)))
            {
                vote = 1;
            }
            if (controller.IsJustTriggered(controller.MenuAccept))
            {
                vote += PICKED;
            }
            _votes[player.PlayerID] = vote;
            ShowVote(player.PlayerID);
        }

        private void ShowVote(int playerId)
        {
            foreach (ArcadeVotePanel panel in _panels)
            {
                panel.SetState(playerId, _votes[playerId]);
            }
        }

        /// <summary>Once every player has picked a stage, the one with the more votes wins.</summary>
        private void CountVotes()
        {
            int[] count = new int[_panels.Length];
            foreach (byte vote in _votes)
            {
                if (vote == NO_VOTE)
                {
                    continue;
                }
                if (vote < PICKED)
                {
                    return;
                }
                count[vote - PICKED]++;
            }

            int won = count[0] == count[1] ? ParisMath.GetRandom(0, 1) : (count[0] > count[1] ? 0 : 1);
            _winner = _panels[won];
            _winner.Won();
            _panels[1 - won].Lost();
        }
    }
}
