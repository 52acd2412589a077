using Paris.Engine.GameObject;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Game.Data;

namespace Paris.Game
{
    public class GameSceneInfo : SceneInfo
    {
        private bool _spawnedPlayer;

        public override void Reset()
        {
            base.Reset();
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
                return true;
            }
            return false;
        }

        public override void PostTick(float deltaTime)
        {
            base.PostTick(deltaTime);

            if (!_spawnedPlayer)
                _spawnedPlayer = TrySpawnPlayer();
        }
    }
}
