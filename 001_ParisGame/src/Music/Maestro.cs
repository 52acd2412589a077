namespace Paris.Game.Music
{
    /// <summary>
    /// The game's music director (Player names it; no member of it is called).
    /// </summary>
    public class Maestro
    {
    }
}
