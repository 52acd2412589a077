// Stand-in for the game engine: a game object played by a player.
using Paris.Engine.Player;

namespace Paris.Engine.GameObject
{
    public interface IPlayer
    {
        PlayerInfo PlayerInfo { get; }
    }
}
