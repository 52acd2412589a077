/*
 * Where character selection runs: in its own menu, on the world map, or in game.
 */
namespace Paris.Game.Menu
{
    public enum CharacterSelectMode
    {
        CharacterSelectMenu = 0,
        WorldMap = 1,
        Game = 2
    }
}
