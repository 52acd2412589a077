// Stand-in for the game engine: a trigger zone that plays a sound (only the fields its read-writer stores).
namespace Paris.Engine
{
    public class SoundTrigger : Trigger
    {
        public Audio.SoundID PlaySound { get; set; }

        public string TriggeredBy { get; set; } = "";
    }
}
