// Stand-in for the game engine: names a language.
namespace Paris.Engine.Localisation
{
    public class LanguageID : CollectionIDString
    {
    }
}
