// Stand-in for the game engine: the steps of a screen fade.
namespace Paris.Engine.Graphics.FX
{
    public enum FadeState
    {
        None,
        FadingOut,
        ScreenAlreadyBlack,
        FadingIn
    }
}
