// Stand-in for the game engine: how a menu text is cased when drawn.
namespace Paris.Engine.Menu
{
    public enum TextCase
    {
        None,
        Uppercase,
        AllUpper,
        CapitalizedLetters
    }
}
