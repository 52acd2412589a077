// Stand-in for the game engine: a cutscene node placed in a scene (it stores no fields of its own).
namespace Paris.Engine.Cutscenes
{
    public class CutsceneNode : GameObject2d
    {
    }
}
