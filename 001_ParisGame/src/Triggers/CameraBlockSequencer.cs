using Paris.Engine;

namespace Paris.Game.Triggers
{
    /// <summary>
    /// A camera block sequencer known only from its data; it has no settings of its own.
    /// </summary>
    public class CameraBlockSequencer : GameObject2d
    {    }
}
