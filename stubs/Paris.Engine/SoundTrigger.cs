// Stand-in for the game engine: sound trigger, as its read-writer (SoundTriggerReadWriter.cs) stores it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Paris.Engine
{
    public class SoundTrigger : Paris.Engine.Trigger
    {
        public Paris.Engine.Audio.SoundID PlaySound { get; set; }

        public string TriggeredBy { get; set; } = "";
    }
}
