// Stand-in for the game engine: an animation message of a kind, with its data.
namespace Paris.Engine.Graphics.Animations
{
    public class AnimationCustomMessage : AnimationMessage
    {
        public CustomMessageTypes Type { get; set; }

        public object Data { get; set; }

        /// <summary>The message's data as T, or null when it holds none of that type.</summary>
        public T GetData<T>() where T : class
        {
            return Data as T;
        }
    }
}
