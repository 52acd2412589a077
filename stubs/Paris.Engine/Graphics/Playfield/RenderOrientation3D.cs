// Stand-in for the game engine: how an animator is oriented when drawn in 3D.
namespace Paris.Engine.Graphics.Playfield
{
    public enum RenderOrientation3D
    {
        Billboard
    }
}
