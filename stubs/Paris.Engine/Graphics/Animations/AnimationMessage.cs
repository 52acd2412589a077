// Stand-in for the game engine: a message an animation frame sends when it is reached.
namespace Paris.Engine.Graphics.Animations
{
    public class AnimationMessage
    {
    }

    /// <summary>A message that is only a name.</summary>
    public class AnimationStringMessage : AnimationMessage
    {
        public string Name { get; set; }
    }
}
