// Stand-in for the game engine: the input manager. There is no input device here, so nothing is pressed.
namespace Paris.Engine.Input
{
    public class InputManagerBase
    {
        public static InputManagerBase Singleton { get; } = new InputManagerBase();

        /// <summary>The kind of device on which any player pressed something, and where; None when nothing was pressed.</summary>
        public ParisInputType SomeonePressedSomething(bool justPressed, bool includeMouse, ref ulong buttonLocation)
        {
            return ParisInputType.None;
        }
    }
}
