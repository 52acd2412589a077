using Microsoft.Xna.Framework;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A shot of the cosmic absorption known only from its data: its absorption FX and Galactus's
    /// mouth offset.
    /// </summary>
    public class CosmicAbsorptionProjectile : ShotProjectile
    {
        #region Fields

        public string AbsorptionParticleFXPath { get; set; }
        public Vector3 GalactusMouthOffset { get; set; }

        #endregion
    }
}
