// Stand-in for the game engine: a cutscene cast member: player (only the fields its read-writer stores).
namespace Paris.Engine.Cutscenes
{
    public class PlayerCast : BasicGameObjectCutsceneCast
    {
        public byte PlayerID { get; set; }
    }
}
