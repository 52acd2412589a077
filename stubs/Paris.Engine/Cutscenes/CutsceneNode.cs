// Stand-in for the game engine: a cutscene action (cutscene node), as its read-writer (CutsceneNodeReadWriter.cs) stores it.
namespace Paris.Engine.Cutscenes
{
    public class CutsceneNode : Paris.Engine.GameObject2d
    {
    }
}
