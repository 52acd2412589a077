// Stand-in for the game engine: a cutscene action: stop multiple sfx (only the fields its read-writer stores).
using System.Collections.Generic;

namespace Paris.Engine.Cutscenes
{
    public class StopMultipleSFXCutsceneAction : CutsceneAction
    {
        public bool Immediate { get; set; }

        public List<Paris.Engine.Audio.SoundID> SoundIDs { get; set; } = new List<Paris.Engine.Audio.SoundID>();
    }
}
