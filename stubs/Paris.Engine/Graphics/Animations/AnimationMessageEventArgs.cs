// Stand-in for the game engine: the arguments of an animator's message events.
using System;

namespace Paris.Engine.Graphics.Animations
{
    public class AnimationCustomMessageEventArgs : EventArgs
    {
        public AnimationCustomMessageEventArgs(AnimationCustomMessage message)
        {
            Message = message;
        }

        public AnimationCustomMessage Message { get; private set; }
    }

    public class AnimationStringMessageEventArgs : EventArgs
    {
        public AnimationStringMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
