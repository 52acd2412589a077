using Paris.Engine;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A fallen hero of the stage known only from its data: its shader palette index.
    /// </summary>
    public class FallenHero : Actor2d
    {
        #region Fields

        public int ShaderPaletteIndex { get; set; }

        #endregion
    }
}
