// Stand-in for the game engine: the data of an animation message that makes a thrown victim react.
namespace Paris.Engine.Graphics.Animations
{
    public class ThrowReactionAnimationMessageData
    {
        public enum Animation
        {
            Idle
        }
    }
}
