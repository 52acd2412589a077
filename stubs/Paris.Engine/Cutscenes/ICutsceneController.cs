// Stand-in for the game engine: an object that plays a cutscene, and may lock the players while it plays.
namespace Paris.Engine.Cutscenes
{
    public interface ICutsceneController
    {
        GameObject2d GameObject { get; }

        bool IsPlaying { get; }

        bool CanSendCutsceneLock { get; }
    }
}
