using System.Collections.Generic;
using System.Linq;
using Paris.Engine;
using Paris.Engine.GameObject;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Game.Data;

namespace Paris.Game
{
    /// <summary>
    /// The stage's rules: at its start the players' heroes are spawned and the stage's challenges started; it ends
    /// won when the stage's content sends GameVictory, or lost once no player has a hero left standing. At its end
    /// each player's results are made (their XP and a won stage's completion go into their save), each local
    /// player's achievements are checked, and the results are sent (StageGameVictory). When the scene of a won
    /// stage ends, the challenges completed by then (some complete on the results, a menu change) go into the saves.
    /// </summary>
    public class GameSceneInfo : SceneInfo
    {
        private bool _spawnedPlayer;
        private bool _stageEnded;
        private float _stageTime;
        private StageData _stage;
        private bool _won;

        /// <summary>The challenges of the stage being played.</summary>
        private List<ChallengeInfo> Challenges => (_stage as GameStageData)?.Challenges ?? new List<ChallengeInfo>();

        public override void Reset()
        {
            base.Reset();
            _stage = GameInfo.Singleton.CurrentStageData;
            _won = false;
            _stageEnded = false;
            _stageTime = 0f;
            // Spawning is tried at once on reset; if no player exists yet, PostTick keeps
            // retrying.
            _spawnedPlayer = TrySpawnPlayer();
        }

        public bool TrySpawnPlayer()
        {
            if (PlayerManager.Singleton.Players.Count > 0)
            {
                var p = PlayerManager.Singleton.Players[0];

                // A player who has already started the game only starts the next level, so
                // game-wide setup is not repeated.
                if (!p.StartedGame)
                    p.StartGame();
                else
                    p.StartLevel();
                (p as GamePlayerInfo)?.SpawnHeroes(Position);
                foreach (ChallengeInfo challenge in Challenges)
                    challenge.Start();
                return true;
            }
            return false;
        }

        public override void PostTick(float deltaTime)
        {
            base.PostTick(deltaTime);

            if (!_spawnedPlayer)
                _spawnedPlayer = TrySpawnPlayer();
            else if (!_stageEnded)
            {
                _stageTime += deltaTime;
                List<GamePlayerHeroInfo> heroes = PlayerManager.Singleton.Players.OfType<GamePlayerInfo>().SelectMany(player => player.Heroes).Where(hero => hero.SlotUsed).ToList();
                if (heroes.Count > 0 && heroes.All(hero => hero.HP <= 0))
                    EndStage(false);
            }
        }

        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();
            LinkMessage(MessageType.GameVictory);
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);
            if (messageType == MessageType.GameVictory && _spawnedPlayer && !_stageEnded)
                EndStage(true);
        }

        public override void Uninit()
        {
            base.Uninit();
            if (_won && _stage != null)
            {
                foreach (GamePlayerInfo player in PlayerManager.Singleton.Players.OfType<GamePlayerInfo>())
                    player.SaveCompletedChallenges(_stage);
            }
            foreach (ChallengeInfo challenge in Challenges)
                challenge.UnlinkAllMessages();
        }

        /// <summary>Ends the stage, won or lost: the players' results, their saves and achievements, then the results are sent.</summary>
        private void EndStage(bool missionClear)
        {
            _stageEnded = true;
            _won = missionClear;
            var info = new LevelCompletedExtraInfo { MissionClear = missionClear, TimeInStage = _stageTime };
            foreach (GamePlayerInfo player in PlayerManager.Singleton.Players.OfType<GamePlayerInfo>())
            {
                info.EnemiesDefeated += player.EnemiesDefeated;
                info.PlayerExtraInfo.Add(player.EndLevel(_stage, missionClear, _stageTime));
            }
            foreach (PlayerInfo player in PlayerManager.Singleton.Players.Where(player => player.IsLocalPlayer))
                AchievementData.CheckAchievements(player.Save);

            SendMessageAll(MessageType.StageGameVictory, info);
        }
    }
}
