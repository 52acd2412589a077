// Stand-in for the game engine: how a tinted flash mixes its color into a sprite.
namespace Paris.Engine.Graphics.Shaders
{
    public enum TintedFlashMode
    {
        Normal,
        Flash,
        Single,
        Linear,
        Lighten,
        Multiply,
        MultiplyColor,
        AdditiveGlow,
        Combine,
        FadeToWhite
    }
}
