// Stand-in for the game engine: a game object drawn by an animator.
using Paris.Engine.Graphics.Animations;

namespace Paris.Engine.GameObject
{
    public interface IAnimatedGameObject
    {
        Animator2d Animator { get; }
    }
}
