// Stand-in for the game engine: one player of the game, local or remote, with its save.
using Paris.Engine.Save;

namespace Paris.Engine.Player
{
    public class PlayerInfo : ParisObject
    {
        public bool IsLocalPlayer { get; set; }

        public PlayerSave Save { get; set; }
    }
}
